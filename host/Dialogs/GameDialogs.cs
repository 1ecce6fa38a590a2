using System.Collections.Generic;
using EllaNex.FacebookSocial.View;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The game and social dialog prefabs: win, pause, yes/no, prize box, rate, Facebook promo, mail,
    /// invite, check connection, how to play and the leaderboard.
    /// </summary>
    public static class GameDialogs
    {
        /// <summary>
        /// Each call builds every dialog afresh, one entry per type name handed to
        /// DialogPrefabs.New.
        /// </summary>
        public static List<Dialog> Make()
        {
            return new List<Dialog>
            {
                Win(), Pause(), YesNo(), ExtraWord(), Rate(), FBPromo(), Mail(), Invite(), CheckConnection(),
                HowtoPlay(), Leaderboard()
            };
        }

        // A button whose own behaviour (a MyButton) handles the click.
        static T Labeled<T>(GameObject parent, string name, string text) where T : Component
        {
            // The component goes on the button's own object. No target or method name is passed,
            // so no click listener is wired here.
            return Build.LabeledButton(parent, name, text).gameObject.AddComponent<T>();
        }

        static Dialog Win()
        {
            WinDialog dialog = DialogPrefabs.New<WinDialog>("Win");
            // The dialog takes Escape itself (NextClick), so the back key leaves it alone.
            dialog.closeByBackButton = false;
            dialog.titleText = Build.Label(dialog.gameObject, "Title");
            // The Animator sits on the title label itself, so its clips drive that label.
            dialog.titleAnim = dialog.titleText.gameObject.AddComponent<Animator>();
            dialog.chapterProgressText = Build.Label(dialog.gameObject, "ChapterProgress");
            dialog.chapterProgressBar = Build.Node<Slider>("ChapterProgressBar", dialog.gameObject);
            dialog.chapterProgressAnimTime = 0.5f;
            dialog.complimentsKeys = new[] { "WinWellDone", "WinBrilliant", "WinFantastic" };
            // Listeners are bound by method name as a string, so renaming NextClick on WinDialog
            // breaks the link without a compile error.
            Build.LabeledButton(dialog.gameObject, "Next", "Next", dialog, "NextClick");
            return dialog;
        }

        static Dialog Pause()
        {
            Dialog dialog = DialogPrefabs.New<Dialog>("Pause");
            Build.Label(dialog.gameObject, "Title", "Pause");
            Labeled<ButtonMusicToggle>(dialog.gameObject, "Music", "Music");
            Labeled<ButtonSoundToggle>(dialog.gameObject, "Sound", "Sound");
            // Replay asks for confirmation before it acts.
            Labeled<ButtonReplay>(dialog.gameObject, "Replay", "Replay").showConfirmDialog = true;
            // gotoIndex stays 1, the menu.
            Labeled<ButtonPlay>(dialog.gameObject, "Home", "Home");
            DialogPrefabs.CloseButton(dialog);
            return dialog;
        }

        // The key DialogController.ShowYesNoDialog opens.
        static Dialog YesNo()
        {
            YesNoDialog dialog = DialogPrefabs.New<YesNoDialog>("YesNo");
            dialog.title = Build.Label(dialog.gameObject, "Title", "Are you sure?");
            // The message gets no text here; only the title has a default.
            dialog.message = Build.Label(dialog.gameObject, "Message");
            Build.LabeledButton(dialog.gameObject, "Yes", "Yes", dialog, "OnYesClick");
            Build.LabeledButton(dialog.gameObject, "No", "No", dialog, "OnNoClick");
            return dialog;
        }

        static Dialog ExtraWord()
        {
            ExtraWordDialog dialog = DialogPrefabs.New<ExtraWordDialog>("ExtraWord");
            Build.Label(dialog.gameObject, "Title", "Prize box");
            GameObject box = Build.Node("Box", dialog.gameObject);
            // The pot of gold the coins fly from: the claim button's sibling "Image".
            Build.Node<Image>("Image", box);
            RectTransform bar = Build.Node<RectTransform>("ProgressBar", box);
            bar.sizeDelta = new Vector2(300f, 40f);
            dialog.extraProgress = bar.gameObject.AddComponent<ExtraProgress>();
            dialog.progressText = Build.Label(box, "Progress");
            Button claim = Build.Button(box, "Claim", dialog, "Claim");
            // Both fields point at the claim button, one at its transform and one at its object.
            dialog.claimTr = claim.transform;
            dialog.claimButton = claim.gameObject;
            // The label is a child of the claim button, so it moves and hides with the button.
            dialog.buttonGetText = Build.Label(claim.gameObject, "Text");
            dialog.claimShareButton = Build.Node("Share", box);
            // Share starts hidden.
            dialog.claimShareButton.SetActive(false);
            dialog.foundedText = Build.Label(dialog.gameObject, "Found");
            dialog.infoPanel = Build.Node("Info", dialog.gameObject);
            dialog.rewardText = Build.Label(dialog.infoPanel, "Reward");
            DialogPrefabs.CloseButton(dialog);
            return dialog;
        }

        static Dialog Rate()
        {
            RateDialog dialog = DialogPrefabs.New<RateDialog>("Rate");
            // Build.Set fills a field by its name, so each string here must match a RateDialog
            // field exactly.
            Build.Set(dialog, "rateText", Build.Label(dialog.gameObject, "Text", "Enjoying the game? Please rate it!"));
            // Rate and Later get their listeners in RateDialog.Start.
            Build.Set(dialog, "apply", Build.LabeledButton(dialog.gameObject, "Rate", "Rate"));
            Build.Set(dialog, "later", Build.LabeledButton(dialog.gameObject, "Later", "Later"));
            // Unlike Rate and Later, "No, thanks" closes the dialog directly.
            Build.Set(dialog, "deny", Build.LabeledButton(dialog.gameObject, "No", "No, thanks", dialog, "Close"));
            return dialog;
        }

        static Dialog FBPromo()
        {
            Dialog dialog = DialogPrefabs.New<Dialog>("FBPromo");
            Build.Label(dialog.gameObject, "Text", "Join us on Facebook!");
            Labeled<ButtonFacebookPage>(dialog.gameObject, "FacebookPage", "Like");
            DialogPrefabs.CloseButton(dialog);
            return dialog;
        }

        // A friend row: picture, name, a line under it and a button with its label.
        static FacebookTopUser FriendRow()
        {
            GameObject prefab = Engine.NewPrefab("FacebookTopUser");
            FacebookTopUser row = prefab.AddComponent<FacebookTopUser>();
            row.icon = Build.Node<Image>("Icon", prefab);
            row.nameText = Build.Label(prefab, "Name");
            row.levelText = Build.Label(prefab, "Level");
            // sendRequest is the clickable button; the field named button holds only its Text
            // label.
            row.sendRequest = Build.Button(prefab, "Send");
            row.button = Build.Label(row.sendRequest.gameObject, "Text", "Send");
            return row;
        }

        static Dialog Mail()
        {
            MailDialog dialog = DialogPrefabs.New<MailDialog>("Mail");
            FacebookTopUser row = FriendRow();
            Build.Label(dialog.gameObject, "Title", "Gifts");
            Build.Set(dialog, "root", Build.Node("Gifts", dialog.gameObject));
            // The same row prefab serves both the gift list and the friends list below.
            Build.Set(dialog, "prefab", row);
            // Exit gets its listener in MailDialog.Start.
            Build.Set(dialog, "exit", Build.LabeledButton(dialog.gameObject, "Exit", "Close"));
            FacebookTopUsers friends = Build.Node<FacebookTopUsers>("Friends", dialog.gameObject);
            friends.userPrefab = row;
            friends.content = Build.Node("Content", friends.gameObject).transform;
            return dialog;
        }

        static Dialog Invite()
        {
            InviteDialog dialog = DialogPrefabs.New<InviteDialog>("Invite");
            Build.Label(dialog.gameObject, "Title", "Invite friends");
            dialog.invitedCountText = Build.Label(dialog.gameObject, "InvitedCount");
            DialogPrefabs.CloseButton(dialog);
            return dialog;
        }

        static Dialog CheckConnection()
        {
            CheckConnectionDialog dialog = DialogPrefabs.New<CheckConnectionDialog>("CheckConnection");
            Build.Set(dialog, "errorConnectionText", Build.Label(dialog.gameObject, "Text", "No internet connection"));
            // Its listener is added in CheckConnectionDialog.Start.
            Build.Set(dialog, "gotIt", Build.LabeledButton(dialog.gameObject, "GotIt", "Got it"));
            return dialog;
        }

        static Dialog HowtoPlay()
        {
            Dialog dialog = DialogPrefabs.New<Dialog>("HowtoPlay");
            Build.Label(dialog.gameObject, "Title", "How to play");
            Build.Label(dialog.gameObject, "Connect", "Swipe across the letters to make a word");
            Build.Label(dialog.gameObject, "ExtraWord", "Extra words fill the prize box");
            Build.LabeledButton(dialog.gameObject, "Ok", "OK", dialog, "Close");
            return dialog;
        }

        static TopPlayer PlayerRow(string name)
        {
            GameObject prefab = Engine.NewPrefab(name);
            TopPlayer row = prefab.AddComponent<TopPlayer>();
            row.placeText = Build.Label(prefab, "Place");
            row.nameText = Build.Label(prefab, "Name");
            row.scoreText = Build.Label(prefab, "Score");
            return row;
        }

        static Dialog Leaderboard()
        {
            Dialog dialog = DialogPrefabs.New<Dialog>("Leaderboard");
            // The Leaderboard component lives on the dialog's own object, so the tab buttons
            // target it rather than the Dialog.
            Leaderboard board = dialog.gameObject.AddComponent<Leaderboard>();
            Build.Label(dialog.gameObject, "Title", "Leaderboard");
            Build.LabeledButton(dialog.gameObject, "Global", "Global", board, "ShowGlobalRatings");
            Build.LabeledButton(dialog.gameObject, "Friends", "Friends", board, "ShowFriendsRatings");
            // The hint is kept as a GameObject so it can be shown or hidden as a whole.
            board.hintFB = Build.Label(dialog.gameObject, "HintFB", "Log in with Facebook to compete with friends").gameObject;
            board.container = Build.Node("Players", dialog.gameObject).transform;
            // Both row prefabs share one layout and differ only by name.
            board.topPlayerPrefab = PlayerRow("TopPlayer");
            board.topPlayerUserPrefeab = PlayerRow("TopPlayerUser");
            DialogPrefabs.CloseButton(dialog);
            return dialog;
        }
    }
}
