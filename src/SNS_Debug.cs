/*
 * Buttons on a debug screen each fill a new SNSContentBase through one of its setters and pass it
 * to the SNSConnector.Share coroutine, with callbackResult as the completion handler.
 * callbackResult turns the returned result into a log line and a popup. InfomationPopUp raises a
 * sub-window flag on the scene manager, and resume lowers it again. Facebook logout reuses the
 * same popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class SNS_Debug : MonoBehaviour
{
    public void OnClickTwitterButton(){

        //投稿情報の準備
        SNSContentBase content = new SNSContentBase();
        // The IMAGE_KIND becomes a path under the streaming assets folder, so that file must exist
        // there; the Facebook setters below store their image string unchanged instead.
        content.SetTwitterContent("message", "#hashTag", "URL", SNSContentBase.IMAGE_KIND.TWITTER);

        StartCoroutine(SNSConnector.Share(content, this.callbackResult));

    }

    public void OnClickLineTextButton(){

        Debug.Log("LINE文章投稿開始");
        //投稿情報の準備
        SNSContentBase content = new SNSContentBase();
        content.SetLineMessageContent("メッセージ内容");

        StartCoroutine(SNSConnector.Share(content, this.callbackResult));

    }

    public void OnClickLineImageButton(){

        Debug.Log("LINE画像投稿開始");
        //投稿情報の準備
        SNSContentBase content = new SNSContentBase();
        content.SetLineImageContent(SNSContentBase.IMAGE_KIND.LINE);

        StartCoroutine(SNSConnector.Share(content, this.callbackResult));

    }

    public void OnClickFBShareLinkButton(){
        
        //投稿情報の準備
        SNSContentBase content = new SNSContentBase();
        content.SetFacebookShareLinkContent("https://developers.facebook.com/", "Test Title", "Test description", "http://i.imgur.com/j4M7vCO.jpg");

        StartCoroutine(SNSConnector.Share(content, this.callbackResult));

    }

    public void OnClickFBShareFeedButton(){

        //投稿情報の準備
        SNSContentBase content = new SNSContentBase();
        content.SetFacebookShareFeedContent("https://developers.facebook.com/", "Test Title", "Test caption", "Test Description", "http://i.imgur.com/zkYlB.jpg");

        StartCoroutine(SNSConnector.Share(content, this.callbackResult));

    }

    /// <summary>
    /// 投稿完了時の処理
    /// </summary>
    /// <param name="result">Result.</param>
    public void callbackResult(SNSConnector.SNS_RESULT result)
    {

        // The flags are checked in this order and only the first true one is handled; if none is
        // set, nothing is logged or shown.
        if (result.successful)
        {

            Debug.Log("SNS投稿完了！！");
            InfomationPopUp("投稿完了時の処理を作成する");

        }
        else if (result.cancelled)
        {
            
            Debug.Log("SNS投稿キャンセル・・・");
            InfomationPopUp("投稿キャンセル時の処理を作成する");

        }
        else if (result.noApplication)
        {

            Debug.Log("SNSアプリがインストールされていません。");
            InfomationPopUp("アプリがインストールされていない場合の処理を作成する");

        }
        else if (result.error)
        {

            Debug.LogError("SNS投稿で予期せぬエラーが発生しました。");
            InfomationPopUp("予期せぬエラーが発生したときの処理を作成する");
        }

    }

    public void InfomationPopUp(string s)
    {
        // resume is passed both to the config and to the close button, the routes by which the
        // flag raised below is lowered again.
        PopUpConfig config = new PopUpConfig(s, resume);
        config.addButton(new PopupButtonConfig("閉じる", resume, ButtonSeKind.Yes));
        StartCoroutine(PopUpMenu.ShowPopUp2(config));
        // GameObject.Find returns null if this path is absent from the scene, and this line then
        // throws.
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
    }

    private void resume()
    {
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
    }

    public void OnClickFBLogOutButton()
    {
        // The notice popup follows at once, whatever the logout did.
        FB.LogOut();

        InfomationPopUp("Facebookからログアウトしました。");

    }
}
