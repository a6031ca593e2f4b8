using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SNS投稿情報の基底クラス
/// サーバ連携なしの場合
/// </summary>
public class SNSContentBase
{

    /// <summary>
    /// 画像の種類
    /// 投稿SNSに、一番フィットする画像を送信したい場合に設定する
    /// </summary>
    public enum IMAGE_KIND
    {
        /// <summary>
        /// 画像なし
        /// </summary>
        NONE = 0,
        /// <summary>
        /// 使わない画像
        /// </summary>
        TWITTER,
        /// <summary>
        /// 使わない画像
        /// </summary>
        LINE,
        /// <summary>
        /// 使わない画像
        /// </summary>
        FACEBOOK
    }

    /// <summary>
    /// 各SNSの種類
    /// 今回は３つのSNSを扱う
    /// </summary>
    public enum SNS_KIND
    {
        /// <summary>
        /// ダミー値
        /// </summary>
        NONE = 0,
        /// <summary>
        /// Twitter
        /// </summary>
        TWITTER,
        /// <summary>
        /// Line 任意の文言を送信
        /// </summary>
        LINE_MESSAGE,
        /// <summary>
        /// Line 任意の画像を送信
        /// </summary>
        LINE_IMAGE,
        /// <summary>
        /// FB 連パック画像投稿用（ユーザ任意の文言を投稿の場合、動かない）
        /// </summary>
        FACEBOOK_LINK,
        /// <summary>
        /// FB 任意の画像を任意の文言と共に投稿（援パック画像を表示しない仕様）
        /// </summary>
        FACEBOOK_FEED
    }


    /// <summary>
    /// IMAGE_KIND用 画像へのパス
    /// 各SNSにフィットした画像で送信したい場合、パスを連想配列で管理しておく
    /// </summary>
    public static Dictionary<IMAGE_KIND, string> dicImagePath = new Dictionary<IMAGE_KIND, string>(){
        { IMAGE_KIND.TWITTER, "/Twitter_Test.png" },
        { IMAGE_KIND.LINE, "/Twitter_Test.png" },
        { IMAGE_KIND.FACEBOOK, "/Twitter_Test.png" }
    };
    

    /// <summary>
    /// Gets the image path.
    /// IMAGE_KINDから画像へのパスを取得する
    /// </summary>
    /// <returns>The image path.</returns>
    /// <param name="imageKind">Image kind.</param>
    private string GetImagePath(IMAGE_KIND imageKind)
    {
        // Throws KeyNotFoundException for IMAGE_KIND.NONE, since dicImagePath has no entry for it.
        // The path is the platform streaming-assets folder plus the stored suffix, which starts
        // with a slash so the two join without a separator.
        string path = Application.streamingAssetsPath + dicImagePath[imageKind];
        return path;
    }

    /// <summary>
    /// Twitter用投稿情報のセットアップを行う
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="hashTag">投稿数が多いほど、拡散されやすい</param>
    /// <param name="URL">ダウンロードURLを付与したい場合に使用</param>
    /// <param name="imageKind">Image kind.</param>
    public void SetTwitterContent(string message, string hashTag, string URL, IMAGE_KIND imageKind){

        // Each setter overwrites snsKind but only the fields it uses. On a reused instance, fields
        // from an earlier call stay set, so a fresh SNSContentBase per post keeps old values out.
        this.snsKind = SNS_KIND.TWITTER;

        //使用してる項目
        this.description = message;
        // hashTag and URL are stored as given, with no checks for empty strings or length limits.
        this.hashTag = hashTag;
        this.URL = URL;
        // Passing IMAGE_KIND.NONE here throws, so a Twitter post always has to name an image kind
        // that has a path.
        this.imagePath = GetImagePath(imageKind);

    }

    /// <summary>
    /// Line用 投稿情報のセットアップを行う(メッセージ投稿)
    /// </summary>
    /// <param name="message">Message.</param>
    public void SetLineMessageContent(string message)
    {
        // Only description is set. title, URL and imagePath keep their current values, which are
        // empty on a new instance.
        this.snsKind = SNS_KIND.LINE_MESSAGE;
        
        //使用してる項目
        this.description = message;
    }

    /// <summary>
    /// Lineのの投稿情報のセットアップを行う（画像投稿）
    /// </summary>
    /// <param name="imageKind">Image kind.</param>
    public void SetLineImageContent(IMAGE_KIND imageKind){

        // The image path is resolved at once, so an unknown imageKind fails here rather than when
        // the post is shared.
        this.snsKind = SNS_KIND.LINE_IMAGE;

        //使用してる項目
        this.imagePath = GetImagePath(imageKind);
    
    }

    /// <summary>
    /// Facebookのの投稿情報のセットアップを行う FB_LinkはCaptionを表示しない
    /// </summary>
    /// <param name="URL">URL.</param>
    /// <param name="title">Title.</param>
    /// <param name="description">Description.</param>
    /// <param name="imagePath">Image path.</param>
    public void SetFacebookShareLinkContent(string URL, string title, string description, string imagePath){

        // Unlike the Twitter and LINE setters, imagePath is taken as given, not looked up through
        // dicImagePath. It can be a remote address, as the test screen passes.
        this.snsKind = SNS_KIND.FACEBOOK_LINK;

        //使用してる項目
        this.URL = URL;
        this.title = title;
        this.description = description;
        this.imagePath = imagePath;
    }

    /// <summary>
    /// Facebookのの投稿情報のセットアップを行う FB_FeedはURLに渡した画像は使用されない。
    /// </summary>
    /// <param name="URL">URL.</param>
    /// <param name="title">Title.</param>
    /// <param name="caption">Caption.</param>
    /// <param name="description">Description.</param>
    /// <param name="imagePath">Image path</param>
    public void SetFacebookShareFeedContent(string URL, string title, string caption, string description, string imagePath){
        // This is the only setter that fills caption. A FACEBOOK_LINK content leaves caption at
        // its current value.
        this.snsKind = SNS_KIND.FACEBOOK_FEED;

        //使用してる項目
        this.URL = URL;
        this.title = title;
        this.caption = caption;
        this.description = description;
        this.imagePath = imagePath;
    }

    /// <summary>
    /// 記事のタイトル
    /// Line・FB（投稿仕様に合わせて、適切に設定）
    /// </summary>
    public string title = string.Empty;

    /// <summary>
    /// Line・FB（投稿仕様に合わせて、適切に設定）
    /// 設定すると、投稿時に入力画面が省かれる
    /// </summary>
    public string caption = string.Empty;

    /// <summary>
    /// Twitter・Line・FB（投稿仕様に合わせて、適切に設定）
    /// 投稿時の本文。それぞれの投稿文字列制限に気をつけて設定しないとだめみたい。
    /// </summary>
    public string description = string.Empty;

    /// <summary>
    /// Twitter（投稿仕様に合わせて、適切に設定）
    /// 検索時に相性が良い
    /// </summary>
    public string hashTag = string.Empty;

    /// <summary>
    /// Twitter・Line・FB（投稿仕様に合わせて、適切に設定）
    /// 外部リンク先を記事に付与して投稿します。アプリのダウンロードＵＲＬを貼れば、自動でＤＬさせることもできます。 
    /// </summary>
    public string URL = string.Empty;

    /// <summary>
    /// Twitter・Line・FB（投稿仕様に合わせて、適切に設定）
    /// Twitterには記事と同時に投稿されます。
    /// FBはLinkで記事を投稿している場合はそこに表示される画像
    /// https://developers.facebook.com/docs/sharing/best-practices
    /// </summary>
    public string imagePath = string.Empty;

    /// <summary>
    /// SNS投稿する際に必要なSNSのENUM
    /// </summary>
    public SNS_KIND snsKind;
}
