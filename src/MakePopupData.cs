/*
 * Turns a popup kind into a new PopupStatus holding the text to show, a popup size, an ordered
 * button list and, for some kinds, a centering flag. Callers go through one of the two MakeData
 * overloads. The first handles kinds whose text is fixed, and the second handles kinds that splice
 * a caller-supplied string into rich text. Each overload switches on the kind and delegates to one
 * private builder. Each builder creates its own instance, fills it inside a try block, and on an
 * exception logs its message and returns null. No state is kept between calls.
 */
using UnityEngine;

/// <summary>
/// The class has no fields, so calls can come in any order and from any instance. Each returned
/// PopupStatus, and the button list inside it, is newly allocated for that call and belongs to the
/// caller.
/// </summary>
public class MakePopupData
{
    /// <summary>
    /// Builds a popup for kinds that need no extra text. It returns null in two cases: when the
    /// kind has no case here (including ERROR_MAINTAINANCE, ITEM_SOLD and GACHA_CONFIRM, which only
    /// the string overload handles), and when a builder fails. Callers therefore have to check for
    /// null before using the result.
    /// </summary>
    public PopupStatus MakeData(PopupDefine.POPUP_KIND popupKind)
    {
        // Starts as null, so every path that doesn't assign a builder's result leaves the method
        // returning null.
        PopupStatus param = null;
        try
        {
            // Each case maps one kind to exactly one builder and nothing else. Adding a new
            // fixed-text popup means writing a builder and adding a case here. Without the case,
            // the kind falls to default and yields null.
            switch (popupKind)
            {
                // The explanation popup for waste land, with a single OK button.
                case PopupDefine.POPUP_KIND.FARM_WASTE_LAND_EXPLANATION:
                    param = MakeWasteLandExplanation();
                    break;
                case PopupDefine.POPUP_KIND.SHOP_PRODUCT_EXPLANATION:
                    param = MakeProductExplanation();
                    break;
                // The ask-buying text holds literal dot placeholders. No item name or price is
                // inserted, because this overload takes no string.
                case PopupDefine.POPUP_KIND.SHOP_ASK_BUYING:
                    param = MakeAskBuyingPopup();
                    break;
                case PopupDefine.POPUP_KIND.SHOP_FAILED_BUYING:
                    param = MakeFailedBuyingPopup();
                    break;
                // SUCCESS_BUY is dispatched here even though its builder appears further down the
                // file. Case order doesn't affect matching.
                case PopupDefine.POPUP_KIND.SUCCESS_BUY:
                    param = MakeSuccessBuy();
                    break;
                case PopupDefine.POPUP_KIND.ITEM_EXPLANATION:
                    param = MakeItemExplanation();
                    break;
                case PopupDefine.POPUP_KIND.PRESENT_RECIEVE:
                    param = MakePresentRecieveComment();
                    break;
                case PopupDefine.POPUP_KIND.SHORTAGE_SEED:
                    param = MakeShortageSeedPopup();
                    break;
                case PopupDefine.POPUP_KIND.SHORTAGE_BEAN:
                    param = MakeShortageBeanPopup();
                    break;
                case PopupDefine.POPUP_KIND.SHORTAGE_KOBAN:
                    param = MakeShortageKobanPopup();
                    break;
                case PopupDefine.POPUP_KIND.LEVEL_UP:
                    param = MakeLevelUpPopup();
                    break;
                // The three OVER_RECIEVE kinds share the same "too many belongings" opening and
                // differ only in their second line: harvest, present or product.
                case PopupDefine.POPUP_KIND.OVER_RECIEVE_HARVEST:
                    param = MakeOverHarvestPopup();
                    break;
                case PopupDefine.POPUP_KIND.OVER_RECIEVE_PRESENT:
                    param = MakeOverPresentPopup();
                    break;
                case PopupDefine.POPUP_KIND.OVER_RECIEVE_PRODUCT:
                    param = MakeOverProductPopup();
                    break;
                case PopupDefine.POPUP_KIND.SHORTAGE_GUTS:
                    param = MakeShortageGuts();
                    break;
                // FULL_ITEM is the only fixed-text popup with three buttons.
                case PopupDefine.POPUP_KIND.FULL_ITEM:
                    param = MakeFullItem();
                    break;
                case PopupDefine.POPUP_KIND.SHOP_SHORTAGE_GOLD:
                    param = MakeItemShortageGold();
                    break;
                case PopupDefine.POPUP_KIND.SHORTAGE_CP:
                    param = MakeShortageCP();
                    break;
                case PopupDefine.POPUP_KIND.GATSU_PRESENT:
                    param = MakePresentGutsu();
                    break;
                // OK_FRIEND, NO_FRIEND and DERETE_FRIEND are all YES/NO confirmations. The enum
                // spellings must be used exactly as declared.
                case PopupDefine.POPUP_KIND.OK_FRIEND:
                    param = MakeOkFriend();
                    break;
                case PopupDefine.POPUP_KIND.NO_FRIEND:
                    param = MakeNoFriend();
                    break;
                case PopupDefine.POPUP_KIND.DERETE_FRIEND:
                    param = MakeDeleteFriend();
                    break;
                case PopupDefine.POPUP_KIND.RECEIVE_GATSU:
                    param = MakeReceiveGatsu();
                    break;
                case PopupDefine.POPUP_KIND.RECEIVE_ALL_MAIL:
                    param = MakeReceiveAllMail();
                    break;
                case PopupDefine.POPUP_KIND.REVIEW:
                    param = MakeReview();
                    break;
                // RETRY and LOAD_RETRY produce YES/NO popups with different first lines (download
                // failure versus data-load failure). The RETRY kind does not produce a RETRY
                // button.
                case PopupDefine.POPUP_KIND.RETRY:
                    param = MakeReTry();
                    break;
                case PopupDefine.POPUP_KIND.LOAD_RETRY:
                    param = MakeLoadRetry();
                    break;
                // LOAD_ERROR_GO_TITLE and GO_TITLE both give a single OK button and differ only in
                // the stated cause before the return-to-title line.
                case PopupDefine.POPUP_KIND.LOAD_ERROR_GO_TITLE:
                    param = MakeLoadErrorGoTitle();
                    break;
                case PopupDefine.POPUP_KIND.GO_TITLE:
                    param = MakeGoTitle();
                    break;
                case PopupDefine.POPUP_KIND.CHANGE_ENTRY:
                    param = MakeChangeEntry();
                    break;
                case PopupDefine.POPUP_KIND.GAME_EXIT:
                    param = MakeGameExit();
                    break;
                case PopupDefine.POPUP_KIND.CHECK_BUYING:
                    param = MakeCheckBuying();
                    break;
                case PopupDefine.POPUP_KIND.CHECK_TRADING:
                    param = MakeCheckTrading();
                    break;
                case PopupDefine.POPUP_KIND.SET_CHARACTER:
                    param = MakeSetCharacter();
                    break;
                case PopupDefine.POPUP_KIND.SELL_POPUP:
                    param = MakeItemSellPopup();
                    break;
                case PopupDefine.POPUP_KIND.ITEM_EVOLUTION:
                    param = MakeItemEvolutionPopup();
                    break;
                case PopupDefine.POPUP_KIND.ITEM_UP:
                    param = MakeItemUpPopup();
                    break;
                case PopupDefine.POPUP_KIND.ITEM_LEVELMAX:
                    param = MakeItemLevelMaxPopup();
                    break;
                case PopupDefine.POPUP_KIND.SELECT_GENDER:
                    param = MakeSelectGender();
                    break;
                case PopupDefine.POPUP_KIND.CHANGE_ITEM_BACK:
                    param = MakeChangeItemBack();
                    break;
                //通信系
                case PopupDefine.POPUP_KIND.ERROR_CONNECT:
                    // ERROR_CONNECT and ERROR_CONNECT_NO_REPEAT show identical text. Only the
                    // buttons differ: RETRY plus CANCEL here, and a lone OK for the no-repeat
                    // kind.
                    param = MakeConnectErrorPopup();
                    break;
                case PopupDefine.POPUP_KIND.ERROR_CONNECT_NO_REPEAT:
                    param = MakeConnectErrorNoRetryPopup();
                    break;
                 case PopupDefine.POPUP_KIND.FAILED_PURCHASE_POPUP:
                    param = MakeFailedPurchasePopup();
                    break;
                case PopupDefine.POPUP_KIND.FAILED_VERIFY_POPUP:
                    param = MakeFailedVerifyPopup();
                    break;
                case PopupDefine.POPUP_KIND.ITEMEXTEND_LIMIT:
                    param = MakeItemExtendLimitPopup();
                    break;
                case PopupDefine.POPUP_KIND.NO_PRODUCT_POPUP:
                    param = MakeNoProductPopup();
                    break;

                // The two DEBUG kinds are dispatched like any other kind. Nothing in this method
                // restricts them to particular builds.
                case PopupDefine.POPUP_KIND.DEBUG_DELETEID:
                    param = MakeDeleteIDPopup();
                    break;
                case PopupDefine.POPUP_KIND.DEBUG_DELETEID_OK:
                    param = MakeDeleteIDOKPopup();
                    break;
                // Any kind not listed lands here, including the string-taking kinds. The error is
                // logged and null is returned, and no exception is thrown.
                default:
                    Debug.LogError("POPUP_KINDが異常です!存在しないものか、引数に文字列が必要となります!");
                    param = null;
                    break;

            }
        }
        catch
        {
            // The builders catch their own failures inside their try blocks. The exceptions that
            // reach this catch are mainly ones thrown by a PopupStatus constructor, which each
            // builder calls before entering its try. The caller still sees null either way.
            Debug.LogError("MakeDataにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Builds a popup whose text embeds additionalString. The string is inserted as-is, with no
    /// trimming, escaping or null check. Kinds that need no string are rejected by default and
    /// return null, so the two overloads partition the kinds between them.
    /// </summary>
    public PopupStatus MakeData(PopupDefine.POPUP_KIND popupKind, string additionalString)
    {
        PopupStatus param = null;
        try
        {
            switch (popupKind)
            {
                // For a maintenance popup, the string is placed between the two halves of the
                // message inside size and color tags.
                case PopupDefine.POPUP_KIND.ERROR_MAINTAINANCE:
                    param = MakeMaintainance(additionalString);
                    break;
                // For ITEM_SOLD, the builder treats the string as the sell price.
                case PopupDefine.POPUP_KIND.ITEM_SOLD:
                    param = MakeSellConfirmation(additionalString);
                    break;
                // For GACHA_CONFIRM, the builder treats the string as what will be consumed.
                case PopupDefine.POPUP_KIND.GACHA_CONFIRM:
                    param = MakeGatyaConfirm(additionalString);
                    break;
                default:
                    // A fixed-text kind passed to this overload lands here and returns null, even
                    // though the other overload would have handled it.
                    Debug.LogError("POPUP_KINDが異常です!存在しないものか、引数に文字列が不要となります!");
                    param = null;
                    break;

            }
        }
        catch
        {
            // As in the first overload, this mainly catches constructor failures that escape a
            // builder's own try. The result is null either way.
            Debug.LogError("MakeDataにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Small popup with an explanation and a single OK button.
    /// </summary>
    private PopupStatus MakeWasteLandExplanation()
    {
        // The constructor runs before the try, so an exception here propagates to MakeData rather
        // than being logged under this method's name.
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "荒地には何も植えられませんが、あなたがステージクリアを目指す間に風神犬が開放してくれるでしょう。まずはステージクリアを目指しましょう!";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            // A fresh list on every call means a caller that edits the buttons on one popup cannot
            // affect another.
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeWasteLandExplanationにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Product explanation with BUY followed by CANCEL. The text is fixed and does not depend on
    /// any product, since no identifier is passed in.
    /// </summary>
    private PopupStatus MakeProductExplanation()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "商品説明の例です。本来は商品IDを引数に取り、その値から説明文を取得します。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.BUY);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.CANCEL);
        }
        catch
        {
            Debug.LogError("MakeProductExplanationにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Purchase confirmation with YES then NO. The dots in the text are literal characters and are
    /// never replaced.
    /// </summary>
    private PopupStatus MakeAskBuyingPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "・・・・を小判・・枚で購入してもよろしいですか？";
			param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeAskBuyingPopupにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Purchase failure notice with a single OK button. This kind is distinct from
    /// FAILED_PURCHASE_POPUP, which adds a hint about signal quality.
    /// </summary>
    private PopupStatus MakeFailedBuyingPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "購入に失敗しました!";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeFailedBuyingPopupにてエラー発生!");
            return null;
        }

        return param;
    }
    /// <summary>
    /// Item explanation built from two pieces joined by "\n": a title line, then a one-line
    /// description. It uses the MIDDIUM size rather than SMALL.
    /// </summary>
    private PopupStatus MakeItemExplanation()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "そこそこの大豆の種" +"\n"+ "この種は植えると１時間で完成し、そこそこ収穫できます。";
            param.popupSize = PopupDefine.POPUP_SIZE.MIDDIUM;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeItemExplanationにてエラー発生!");
            return null;
        }
        return param;
    }

    /// <summary>
    /// Receipt-complete notice with a single OK button.
    /// </summary>
    private PopupStatus MakePresentRecieveComment()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "受け取り完了！";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakePresentRecieveCommentにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// The three shortage popups for seed, bean and koban share one pattern: a shortage line, then
    /// a second line in parentheses pointing to the shop. Each has a single OK button.
    /// </summary>
    private PopupStatus MakeShortageSeedPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            // The "\n" splits the message, so the text renders as two lines.
            param.displayText = "種が不足しています！\n（種はショップで購入できます）";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;

            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeShortageSeedPopupにてエラー発生!");
            return null;
        }

        return param;
    }

    private PopupStatus MakeShortageBeanPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "豆が不足しています！\n（豆はショップで購入できます）";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeShortageBeanPopupにてエラー発生!");
            return null;
        }

        return param;
    }

    private PopupStatus MakeShortageKobanPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "小判が不足しています！\n（小判はショップで購入できます）";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeShortageKobanPopupにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Level-up notice whose second line is fixed text. No level number is inserted.
    /// </summary>
    private PopupStatus MakeLevelUpPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "レベルアーップ！！" +"\nレベルの詳細などを表示する必要があれば専用のポップアップを作ってください";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeLevelUpPopupにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Notice that harvesting is blocked because belongings are full, with a single OK button.
    /// </summary>
    private PopupStatus MakeOverHarvestPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "持ち物が多すぎます！\nこれ以上収穫できません！";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeOverHarvestPopupにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Notice that a present cannot be received because belongings are full, with a single OK
    /// button.
    /// </summary>
    private PopupStatus MakeOverPresentPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "持ち物が多すぎます！\nプレゼントが受け取れません！";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeOverPresentPopupにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Notice that a product cannot be bought because belongings are full, with a single OK button.
    /// </summary>
    private PopupStatus MakeOverProductPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "持ち物が多すぎます！\nこの商品を購入できません！";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeOverProductPopupにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Notice that play cannot start because guts are short, with a single OK button.
    /// </summary>
    private PopupStatus MakeShortageGuts()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "ガッツが不足しているのでゲームを開始することができません。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeShortageGutsにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Purchase success notice with a single OK button.
    /// </summary>
    private PopupStatus MakeSuccessBuy()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "購入に成功しました。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeShortageGutsにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Full-inventory popup offering three choices. The button order is BUY, SELL, CANCEL.
    /// </summary>
    private PopupStatus MakeFullItem()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            // This line ends with "\n\n" and the next appended line begins with "\n\n". The two
            // sentences are therefore separated by four line breaks, which leaves three empty
            // lines between them.
            param.displayText = "アイテム枠がいっぱいです。\n\n";

            param.displayText += "\n\n枠の拡張をするかアイテムの売却をしてください。";
            // One of three builders in this file that set center alignment. The others leave the
            // flag at whatever PopupStatus initializes it to.
            param.displayTextAligmentCenter = true;
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.BUY);            //拡張
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.SELL);           //売却
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.CANCEL);
        }
        catch
        {
            Debug.LogError("MakeShortageGutsにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Gold shortage popup that asks whether to buy, with BUY then CANCEL.
    /// </summary>
    private PopupStatus MakeItemShortageGold()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "ゴールドが不足しています。\n購入しますか?";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.BUY);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.CANCEL);
        }
        catch
        {
            Debug.LogError("MakeItemShortageGoldにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Guts-present confirmation in MIDDIUM size. The concatenation yields four lines: two for the
    /// question and two for the once-per-hour note.
    /// </summary>
    private PopupStatus MakePresentGutsu()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "ガッツをプレゼント\nしますか？" + "\n1時間に1回プレゼント\nできます。";
            param.popupSize = PopupDefine.POPUP_SIZE.MIDDIUM;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakePresentGutsuにてエラー発生!");
            return null;
        }
        return param;
    }

    /// <summary>
    /// Approval confirmation with YES then NO.
    /// </summary>
    private PopupStatus MakeOkFriend()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "承認しますか？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeOkFriendにてエラー発生!");
            return null;
        }
        return param;
    }
    /// <summary>
    /// Confirmation for ending a friendship, with YES then NO.
    /// </summary>
    private PopupStatus MakeNoFriend()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "釣り友になるのをやめますか？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeNoFriendにてエラー発生!");
            return null;
        }


        return param;
    }

    /// <summary>
    /// Confirmation for removing a friend, with YES then NO. The mixed tab and space indentation
    /// has no effect on behavior.
    /// </summary>
    private PopupStatus MakeDeleteFriend()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "釣り友から削除しますか？";
			param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
			param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeDeleteFriendにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Confirmation for receiving guts, with YES then NO.
    /// </summary>
    private PopupStatus MakeReceiveGatsu()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "ガッツを受け取りますか？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeReceiveGatsuにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Bulk present-receipt confirmation. The "\n" breaks the question over two lines.
    /// </summary>
    private PopupStatus MakeReceiveAllMail()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "プレゼントを\nまとめて受け取りますか？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeReceiveAllMailにてエラー発生!");
            return null;
        }
        return param;
    }

    /// <summary>
    /// Review prompt with YES then NO. The amount is part of the literal text.
    /// </summary>
    private PopupStatus MakeReview()
    {
        PopupStatus param = new PopupStatus();
        try
        {
			// Each of the three lines begins with a space, so every line renders with a leading
			// blank, and the reward figure is fixed in the literal.
			param.displayText = " レビューを書いて頂くと\n 30,000CPプレゼント！\n レビューを書きますか？";
			param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
			param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeReviewにてエラー発生!");
            return null;
        }
        return param;
    }

    /// <summary>
    /// Data-load failure popup asking whether to retry, with YES then NO.
    /// </summary>
    private PopupStatus MakeLoadRetry()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            // The first part ends in "\n", so after the append the text has two lines: the
            // failure, then the retry question.
            param.displayText = "データの読み込みに失敗しました。\n";
            param.displayText += "リトライしますか？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeLoadRetryにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Generic error popup announcing a return to the title screen, with a single OK button. This
    /// builder only produces the popup; no navigation happens here.
    /// </summary>
    private PopupStatus MakeGoTitle()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "エラーが発生したため、\n";
            param.displayText += "タイトル画面に戻ります。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeGoTitleにてエラー発生!");
            return null;
        }

        return param;
    }
    /// <summary>
    /// Same layout as MakeGoTitle, with a data-load failure as the stated cause.
    /// </summary>
    private PopupStatus MakeLoadErrorGoTitle()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "データの読み込みに失敗しました\n";
            param.displayText += "タイトル画面に戻ります。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeLoadErrorGoTitleにてエラー発生!");
            return null;
        }

        return param;
    }
    
    /// <summary>
    /// Download failure popup asking whether to retry. It uses YES/NO buttons, not the RETRY button
    /// that the connection error popup uses.
    /// </summary>
    private PopupStatus MakeReTry()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "ダウンロードに失敗しました。\n";
            param.displayText += "リトライしますか？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeReviewにてエラー発生!");
            return null;
        }
        return param;
    }

    /// <summary>
    /// Popup asking whether the terms of use were checked, with YES then NO.
    /// </summary>
    private PopupStatus MakeChangeEntry()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "利用規約を確認されましたか？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeReviewにてエラー発生!");
            return null;
        }
        return param;
    }

    /// <summary>
    /// Confirmation for giving up the game and returning to the home screen, with YES then NO.
    /// </summary>
    private PopupStatus MakeGameExit()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "ゲームを諦めてホーム画面に戻りますか？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeReviewにてエラー発生!");
            return null;
        }
        return param;
    }

    /// <summary>
    /// Final purchase confirmation with YES then NO, and no item or price in the text.
    /// </summary>
    private PopupStatus MakeCheckBuying()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "本当に購入しますか？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeCheckBuyingにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Trade confirmation with YES then NO.
    /// </summary>
    private PopupStatus MakeCheckTrading()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            // The "\t" escape puts a tab character before the final question mark, and that
            // whitespace appears in the rendered text.
            param.displayText = "本当に交換しますか\t？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeCheckTradingにてエラー発生!");
            return null;
        }


        return param;
    }
    /// <summary>
    /// Notice that character settings changed, with a single OK button.
    /// </summary>
    private PopupStatus MakeSetCharacter()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "キャラ設定を変更しました。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakePresentGutsuにてエラー発生!");
            return null;
        }
        return param;
    }

    /// <summary>
    /// CP shortage notice with a single OK button.
    /// </summary>
    private PopupStatus MakeShortageCP()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "CPが不足しています。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError(" MakeShortageCPにてエラー発生!");
            return null;
        }

        return param;
    }
    /// <summary>
    /// Gender-change confirmation with YES then NO. The cost is shown as fixed text inside a red
    /// Unity rich-text color tag.
    /// </summary>
    private PopupStatus MakeSelectGender()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            // This uses += on a new instance, so the text is appended to whatever PopupStatus
            // initializes displayText to. If that value is null, C# concatenation treats it as
            // empty and the result is just these two lines, each ending in "\n".
            param.displayText += "性別変更を行いますか？\n";
            param.displayText += "必要CP:<color=red>10,000</color>\n";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeSelectGenderにてエラー発生!");
            return null;
        }
        return param;
    }

    /// <summary>
    /// Warning popup before discarding fishing-gear changes, with YES then NO.
    /// </summary>
    private PopupStatus MakeChangeItemBack()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            // These three appends start from the instance's initial displayText, as in
            // MakeSelectGender. Each ends in "\n", so the text has a trailing line break after its
            // third line. The first line colors its warning mark red with a rich-text tag.
            param.displayText += "<color=red>※注意!</color>\n";
            param.displayText += "釣り具の変更が破棄されます。よろしいですか?\n";
            param.displayText += "(変更する場合はマイサオセットボタンを押してください)\n";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeChangeItemBackにてエラー発生!");
            return null;
        }
        return param;
    }


    //additionalString系
    private PopupStatus MakeMaintainance(string additionalString)
    {
        PopupStatus param = new PopupStatus();
        try
        {
            // Resetting to Empty before appending makes the result independent of the default in
            // PopupStatus. The string-taking builders do this; MakeSelectGender and
            // MakeChangeItemBack do not.
            param.displayText = string.Empty;
            param.displayText += "ただいまメンテナンス中です。" + "\n";
            param.displayText += "終了予定時刻は" + "\n";
            // For additionalString "X", this line adds "<size=80><color=red>X </color></size>"
            // followed by "\n". The space before the closing color tag is always rendered. A null
            // argument concatenates as empty and leaves only that space between the tags.
            param.displayText += "<size=80><color=red>" + additionalString + " </color></size>" + "\n";
            param.displayText += "となっています。";
            // Uses MIDDIUM size to fit four lines, one of them enlarged by the size tag. The popup
            // has a single OK button and no retry.
            param.popupSize = PopupDefine.POPUP_SIZE.MIDDIUM;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeMaintainanceにてエラー発生!");
            return null;
        }


        return param;
    }


    /// <summary>
    /// Sell confirmation with YES then NO. The caller's string becomes the displayed price and is
    /// not parsed or validated as a number.
    /// </summary>
    private PopupStatus MakeSellConfirmation(string additionalString)
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = string.Empty;
            param.displayText += "選択したアイテムを売却します。" + "\n";
            // For additionalString "500", this line becomes "売価は <color=blue>500 </color>CPです。"
            // followed by "\n", so the number is blue with a trailing space inside the tag.
            param.displayText += "売価は <color=blue>" + additionalString + " </color>CPです。" + "\n";
            // Appending an empty string plus "\n" inserts a blank line before the final question.
            param.displayText += "" + "\n";
            param.displayText += "本当によろしいですか?";
            param.popupSize = PopupDefine.POPUP_SIZE.MIDDIUM;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            // The catch logs the same message text as the maintenance builder, so the log alone
            // does not tell which of the two failed.
            Debug.LogError("MakeMaintainanceにてエラー発生!");
            return null;
        }


        return param;
    }


    /// <summary>
    /// Gacha confirmation in SMALL size with YES then NO. The caller's string names what will be
    /// consumed.
    /// </summary>
    private PopupStatus MakeGatyaConfirm(string additionalString)
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = string.Empty;
            // For additionalString "ABC", the text starts "<color=blue>ABC </color>", then the
            // "\n" moves the consume-and-draw sentence onto the next line, which ends in another
            // "\n".
            param.displayText += "<color=blue>" + additionalString + " </color>" + "\nを消費してガチャを引きます。" + "\n";
            // Adds a blank line, mirroring the sell confirmation, before the closing question.
            param.displayText += "" + "\n";
            param.displayText += "本当によろしいですか?";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeMaintainanceにてエラー発生!");
            return null;
        }


        return param;
    }

    /// <summary>
    /// Notice that an item was sold, with a single OK button. Unlike ITEM_SOLD, this kind shows no
    /// price.
    /// </summary>
    private PopupStatus MakeItemSellPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "売却しました";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeItemShortageGoldにてエラー発生!");
            return null;
        }

        return param;
    }
    /// <summary>
    /// Evolution confirmation with YES then NO.
    /// </summary>
    private PopupStatus MakeItemEvolutionPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "進化を行いますか？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeItemShortageGoldにてエラー発生!");
            return null;
        }

        return param;
    }
    /// <summary>
    /// Enhancement confirmation with YES then NO.
    /// </summary>
    private PopupStatus MakeItemUpPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "強化を行いますか？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeItemShortageGoldにてエラー発生!");
            return null;
        }

        return param;
    }
    /// <summary>
    /// Notice that the item is at maximum level, announcing a return to the gear selection screen.
    /// It is centered and has a single OK button.
    /// </summary>
    private PopupStatus MakeItemLevelMaxPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayTextAligmentCenter = true;
            param.displayText = "アイテムのレベルが最大です。\n釣り具選択画面に戻ります。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeItemLecelMaxPopupにてエラー発生!");
            return null;
        }
        return param;
    }

    /// <summary>
    /// Connection error popup that offers RETRY then CANCEL. The caller decides what each button
    /// does.
    /// </summary>
    private PopupStatus MakeConnectErrorPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "通信エラーが発生しました。\n電波の良い所で再度試してください。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.RETRY);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.CANCEL);
        }
        catch
        {
            Debug.LogError("MakeConnectErrorPopupにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Same text as MakeConnectErrorPopup, but with a lone OK button, so the user gets no retry
    /// choice from this popup.
    /// </summary>
    private PopupStatus MakeConnectErrorNoRetryPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "通信エラーが発生しました。\n電波の良い所で再度試してください。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeConnectErrorNoRetryPopupにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Purchase failure popup that adds a second line about signal quality. It has a single OK
    /// button and no retry.
    /// </summary>
    private PopupStatus MakeFailedPurchasePopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "購入に失敗しました。\n電波の良い所で再度試してください。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeFailedPurchasePopupにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Verification failure popup. It has the same second line as the purchase failure, but offers
    /// RETRY then CANCEL like the connection error popup.
    /// </summary>
    private PopupStatus MakeFailedVerifyPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "検証に失敗しました。\n電波の良い所で再度試してください。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.RETRY);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.CANCEL);
        }
        catch
        {
            Debug.LogError("MakeFailedVerifyPopupにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Notice that item slot expansion has reached its limit, with a single OK button.
    /// </summary>
    private PopupStatus MakeItemExtendLimitPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "アイテム枠拡張の限界です。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeItemMaxLimitPopupにてエラー発生!");
            return null;
        }


        return param;
    }

    /// <summary>
    /// Notice that there are no products to buy. The text ends in "\n", so it carries a trailing
    /// line break.
    /// </summary>
    private PopupStatus MakeNoProductPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "購入できる商品がありません。\n";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeNoProductPopupにてエラー発生!");
            return null;
        }

        return param;
    }

    /// <summary>
    /// Debug popup asking whether to delete the current ID, with YES then NO. Nothing is deleted
    /// here; only the popup description is built.
    /// </summary>
    private PopupStatus MakeDeleteIDPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayText = "現在のIDを削除しますか？";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.YES);
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.NO);
        }
        catch
        {
            Debug.LogError("MakeDeleteIDPopupにてエラー発生!");
            return null;
        }


        return param;
    }

    /// <summary>
    /// Debug follow-up, centered, saying the ID was deleted and the app will close and must be
    /// restarted. It has a single OK button, and this method does not close anything itself.
    /// </summary>
    private PopupStatus MakeDeleteIDOKPopup()
    {
        PopupStatus param = new PopupStatus();
        try
        {
            param.displayTextAligmentCenter = true;
            param.displayText = "IDを削除しました。\nアプリを終了します、再起動してください。";
            param.popupSize = PopupDefine.POPUP_SIZE.SMALL;
            param.popupButton = new System.Collections.Generic.List<PopupDefine.POPUP_BUTTON>();
            param.popupButton.Add(PopupDefine.POPUP_BUTTON.OK);
        }
        catch
        {
            Debug.LogError("MakeDeleteIDOKPopupにてエラー発生!");
            return null;
        }


        return param;
    }
}
