/*
 * Builds the first-start offer scene. It holds an offer dialog the back button cannot close, a
 * skinned background, sky, title and gift, the coin balance and login bonus labels, and a Play
 * button to the Menu. Each skin component carries an Id that matches an entry SplashScene.Skins
 * registers in the SkinManager. The background and sky also get a switcher between the day and
 * night image ids.
 */
using System.Collections.Generic;
using EllaNex.Skins;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The first-start offer (SCORES.SpecialOfferScene): the free coins the new player got and what
    /// a Facebook login adds, its skinned background and title, and Play on to the Menu.
    /// </summary>
    public static class OfferScene
    {
        public static void Build()
        {
            GameObject canvas = Scenes.Basics();
            GameObject offer = Host.Build.Node("FreeCoinsOffer", canvas);
            offer.AddComponent<FreeCoinsOfferDialog>().closeByBackButton = false;

            Image background = Host.Build.Node<Image>("Background", offer);
            SkinImageComponent backgroundSkin = background.gameObject.AddComponent<SkinImageComponent>();
            backgroundSkin.Id = "offer_day";
            // The target member is named as a string ("Image", "Renderer", "Text", "Parent"), so a
            // renamed member would not be caught at compile time.
            Host.Build.Set(backgroundSkin, "Image", background);
            RemoteSkin(backgroundSkin);

            // The sky behind the offer follows the same remote skin.
            SpriteRenderer sky = Host.Build.Node<SpriteRenderer>("Sky", offer);
            SkinSpriteRendererComponent skySkin = sky.gameObject.AddComponent<SkinSpriteRendererComponent>();
            skySkin.Id = "offer_day";
            Host.Build.Set(skySkin, "Renderer", sky);
            RemoteSkin(skySkin);

            Text title = Host.Build.Label(offer, "Title", "Welcome! Free coins for you");
            SkinFontComponent titleSkin = title.gameObject.AddComponent<SkinFontComponent>();
            titleSkin.Id = "title";
            Host.Build.Set(titleSkin, "Text", title);
            // "title" here matches the Id of the yellow SkinTextColor that SplashScene.Skins
            // registers.
            Host.Build.Set(titleSkin, "idColorText", "title");

            GameObject gift = Host.Build.Node("Gift", offer);
            SkinGameObjectComponent giftSkin = gift.AddComponent<SkinGameObjectComponent>();
            giftSkin.Id = "gift";
            // The "gift" skin's prefab is the Gift object with a label built in SplashScene.Skins.
            // This node's transform is given to it as Parent.
            Host.Build.Set(giftSkin, "Parent", gift.transform);

            Host.Build.Label(offer, "CoinsTitle", "Your coins:");
            Host.Build.Label(offer, "Coins", "0").gameObject.AddComponent<FieldCurrencyBallance>();
            Host.Build.Label(offer, "FacebookTitle", "Log in with Facebook:");
            Host.Build.Label(offer, "FacebookBonus").gameObject.AddComponent<FieldFBLoginBonus>();

            Host.Build.Button(offer, "Play").gameObject.AddComponent<ButtonPlay>().gotoIndex = (int)SCORES.Menu;
        }

        // The day or night skin, by the remote config value offer_skin.
        static void RemoteSkin(SkinComponent skin)
        {
            RemoteSkinSwitcher switcher = skin.gameObject.AddComponent<RemoteSkinSwitcher>();
            switcher.targetComponent = skin;
            Host.Build.Set(switcher, "RemoteConfigVarName", "offer_skin");
            // Both ids in this list also have images in the SkinManager's skinImages.
            Host.Build.Set(switcher, "IdsList", new List<string> { "offer_day", "offer_night" });
        }
    }
}
