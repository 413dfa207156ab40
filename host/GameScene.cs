using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "game" scene: the menu, the planet and the pet in play, the HUD, pause, continue and result
/// screens. Only the objects, components and references the scripts use are made.
/// </summary>
public static class GameScene
{
    public const float EarthRadius = 4f;

    public static void Make()
    {
        var audio = Build.Audio();

        var camera = Build.Obj("MainCamera", null, 0, 5, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 14;

        var canvas = Build.Canvas("UICanvas", out var uiCamera, 1000);

        // ---- the world: the background turns around the planet, which sits at its origin, the
        // world's origin, in the lower part of the screen ----
        var background = Build.Obj("Background", null);
        var earthGo = Build.Obj("Earth", background.transform);
        earthGo.tag = "Earth";
        earthGo.layer = LayerMask.NameToLayer("Earth");
        // Turned so that its spin about the local x axis turns the planet in the screen's plane.
        earthGo.transform.localEulerAngles = new Vector3(0, 90, 0);
        earthGo.AddComponent<SphereCollider>().radius = EarthRadius;
        var earth = earthGo.AddComponent<EarthObject>();
        earthGo.SetActive(false);
        var meteors = Build.Obj("Meteors", background.transform);

        var menuEarth = Build.Obj("MenuEarth", null, 0, 3);
        menuEarth.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        menuEarth.AddComponent<SphereCollider>().radius = EarthRadius;
        menuEarth.AddComponent<MenuEarthObject>();
        var earthModel = Build.Obj("EarthModel", menuEarth.transform);

        var titleWords = Build.Obj("TitleWords", null, 7, 3);
        var wordList = new List<GameObject>();
        foreach (var word in new[] { "METEOR", "PET", "PLANET" })
        {
            var w = Build.Obj(word, titleWords.transform, wordList.Count * 1.6f);
            w.tag = "Word";
            w.AddComponent<BoxCollider>().isTrigger = true;
            Build.Tween(w, DOTweenAnimationType.Move, new Vector3(0, 20, 0), 0.5f, relative: true);
            wordList.Add(w);
        }

        // ---- the pet ----
        var player = Build.Obj("Player", null, 0, EarthRadius + 0.3f);
        player.tag = "Player";
        player.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        var playerSprite = player.AddComponent<SpriteRenderer>();
        player.AddComponent<SphereCollider>().isTrigger = true;
        player.AddComponent<SphereCollider>();
        var playerCtrl = player.AddComponent<PlayerController>();
        player.SetActive(false);

        var shieldBombGo = Build.Obj("ShieldBomb", null);
        shieldBombGo.AddComponent<SpriteRenderer>();
        shieldBombGo.AddComponent<SphereCollider>().isTrigger = true;
        Build.Set(shieldBombGo.AddComponent<ShieldBomb>(), "playerTransform", player.transform);
        shieldBombGo.SetActive(false);

        var shieldGo = Build.Obj("Shield", player.transform);
        shieldGo.AddComponent<SpriteRenderer>();
        var shield = shieldGo.AddComponent<ShieldObject>();
        Build.Set(shield, "playerController", playerCtrl);
        Build.Set(shield, "shieldBomb", shieldBombGo);
        shieldGo.SetActive(false);

        var clockSpriteGo = Build.Obj("ClockSprite", player.transform);
        var clockSprite = clockSpriteGo.AddComponent<ClockSprite>();
        Build.Set(clockSprite, "clockRenderer", clockSpriteGo.AddComponent<SpriteRenderer>());
        Build.Set(clockSprite, "arrowRenderer", Build.Sprite("ClockArrow", clockSpriteGo.transform));
        Build.Set(clockSprite, "playerSpriteRenderer", playerSprite);
        clockSpriteGo.SetActive(false);

        var ghost = Build.Obj("Ghost", player.transform).AddComponent<PlayerGhostEffect>();
        Build.Set(ghost, "playerTransform", player.transform);
        Build.Set(ghost, "playerController", playerCtrl);
        Build.Set(ghost, "playerSpriteRenderer", playerSprite);
        var ghosts = new List<SpriteRenderer>();
        for (int i = 0; i < 3; i++) ghosts.Add(Build.Sprite("Ghost" + i, ghost.transform));
        Build.Set(ghost, "effectSpriteList", ghosts);

        var missiles = Build.Obj("Missiles", null);
        var launcherGo = Build.Obj("MissileLauncher", player.transform, 0, 1.5f);
        var launcher = launcherGo.AddComponent<MissileLauncher>();

        // ---- managers: awake at load, switched on when play starts ----
        var gmGo = Build.Obj("GameManager", null);
        var gm = gmGo.AddComponent<GameManager>();

        var creators = Build.Obj("Creators", null);
        creators.SetActive(false);
        var meteorCreator = Build.Obj("MeteorCreator", creators.transform).AddComponent<MeteorCreator>();
        var itemCreator = Build.Obj("ItemCreator", creators.transform).AddComponent<ItemCreator>();
        var coinCreator = Build.Obj("CoinCreator", creators.transform).AddComponent<CoinCreator>();
        var toCoin = Build.Obj("ChangeToCoinLauncher", creators.transform).AddComponent<ChangeToCoinLauncher>();
        var flowerCreatorGo = Build.Obj("FlowerCreator", null);
        var flowerCreator = flowerCreatorGo.AddComponent<FlowerCreator>();
        flowerCreatorGo.SetActive(false);

        var flowerGo = Build.Obj("Flower", background.transform);
        flowerGo.AddComponent<BoxCollider>().isTrigger = true;
        var flower = flowerGo.AddComponent<FlowerObject>();
        flowerGo.SetActive(false);

        var coinParticle = Build.Obj("CoinItemParticle", null).AddComponent<ParticleSystem>();
        var slowParticle = Build.Obj("SlowItemParticle", null).AddComponent<ParticleSystem>();

        // Result screen planets, hidden until the zoom out.
        var planets = Build.Obj("Planets", null);
        var rightPlanets = Build.Obj("RightPlanets", planets.transform);
        var leftPlanets = Build.Obj("LeftPlanets", planets.transform);
        var planetList = new List<GameObject>();
        for (int i = 0; i < 8; i++) planetList.Add(Build.Obj("Planet" + i, (i < 4 ? rightPlanets : leftPlanets).transform, (i % 4 + 1) * 6 * (i < 4 ? 1 : -1)));
        planets.SetActive(false);

        // ---- UI: the HUD, pause, continue and results under the UIManager ----
        var ingameUI = Build.UI("InGameUI", canvas);
        var ui = ingameUI.AddComponent<UIManager>();
        var inGame = Build.UI("InGame", ingameUI.transform);
        var radiusText = Build.Text("RadiusText", inGame.transform, 0, 700, "100KM²");
        var moneyText = Build.Text("Money", ingameUI.transform, 516, 880, "0");
        var pauseButton = Build.Button("Pause", inGame.transform, -450, 880, ui, "OnPauseButton");
        var rightButton = Build.Image("RightButton", inGame.transform, 270, -700, active: false);
        var leftButton = Build.Image("LeftButton", inGame.transform, -270, -700, active: false);
        var weakPointer = Build.Image("WeakPointer", inGame.transform, active: false);
        var actMessageGo = Build.UI("ActMessage", inGame.transform, 0, 500);
        var actMessage = actMessageGo.AddComponent<ActMessage>();
        Build.Set(actMessage, "messageText", Build.Text("Message", actMessageGo.transform, 0, 0, ""));
        Build.Set(actMessage, "radiusScoreText", radiusText);
        actMessageGo.SetActive(false);
        var warningGo = Build.UI("MeteorWarning", inGame.transform);
        var warning = warningGo.AddComponent<MeteorEventWarning>();
        Build.Set(warning, "uiMgr", ui);
        Build.Set(warning, "warningImage", Build.Image("WarningImage", warningGo.transform));
        Build.Set(warning, "redMeteorWarning", Resources.Load<Sprite>("Sprite/question"));
        Build.Set(warning, "whiteMeteorWarning", Resources.Load<Sprite>("Sprite/question"));
        warningGo.SetActive(false);
        var clockGo = Build.UI("Clock", inGame.transform, 400, 600);
        var clock = clockGo.AddComponent<ClockObject>();
        Build.Set(clock, "clockBackground", Build.Image("ClockBackground", clockGo.transform));
        Build.Set(clock, "arrow", Build.Image("ClockHand", clockGo.transform));
        clockGo.SetActive(false);
        var howTo = Build.Image("HowTo", inGame.transform, active: false);
        Build.Text("HowToText", howTo.transform, 0, 0, "Hold the left or right of the screen to move. Touch to start!");
        var slowEffect = Build.Image("SlowEffect", inGame.transform);
        slowEffect.color = new Color(1, 1, 1, 0);

        Build.Set(ui, "weakPointTransform", player.transform);
        Build.Set(ui, "weakPointer", weakPointer);
        Build.Set(ui, "weakPointerSkull", Build.Image("WeakPointerSkull", weakPointer.transform));
        Build.Set(ui, "rightButtonImage", rightButton);
        Build.Set(ui, "rightArrow", Build.Image("RightArrow", rightButton.transform));
        Build.Set(ui, "leftButtonImage", leftButton);
        Build.Set(ui, "leftArrow", Build.Image("LeftArrow", leftButton.transform));
        Build.Set(ui, "pauseButton", pauseButton);
        Build.Set(ui, "planets", planets);
        Build.Set(ui, "rightPlanets", rightPlanets);
        Build.Set(ui, "leftPlanets", leftPlanets);
        Build.Set(ui, "radiusText", radiusText);
        Build.Set(ui, "meteorEventWarning", warning);
        Build.Set(ui, "actMessage", actMessage);
        Build.Set(ui, "clockObject", clockGo);
        Build.Set(ui, "howToImage", howTo);
        Build.Set(ui, "prExitWindow", Prefabs.ExitWindow);
        ui.gameMgr = gm;
        ui.earthObject = earth;
        ui.earthModelObject = earthModel.transform;
        ui.uiCamera = uiCamera;
        ui.moneyText = moneyText;
        ui.moneyTextTransform = (RectTransform)moneyText.transform;
        ui.planetList = planetList;
        ui.inGameParent = inGame;

        // Pause menu.
        var pauseGo = Build.UI("PauseMenu", ingameUI.transform);
        var pause = pauseGo.AddComponent<PauseUI>();
        pause.uiMgr = ui;
        var bgm = Build.Button("BGM", pauseGo.transform, -200, 300, pause, "OnBGMButtonClicked");
        var effect = Build.Button("Effect", pauseGo.transform, 200, 300, pause, "OnEffectButtonClicked");
        Build.Set(pause, "bgmOnImage", Build.Image("BGMOn", bgm.transform));
        Build.Set(pause, "bgmOffImage", Build.Image("BGMOff", bgm.transform));
        Build.Set(pause, "effectOnImage", Build.Image("EffectOn", effect.transform));
        Build.Set(pause, "effectOffImage", Build.Image("EffectOff", effect.transform));
        Build.Button("HowToButton", pauseGo.transform, -200, 100, pause, "OnHowToButtonClicked");
        Build.Button("Credit", pauseGo.transform, 200, 100, pause, "OnCreditButton");
        Build.Button("Resume", pauseGo.transform, -200, -100, pause, "OnResumeButton");
        Build.Button("Menu", pauseGo.transform, 200, -100, pause, "OnMenuButton");
        var pauseHowTo = Build.Image("PauseHowTo", pauseGo.transform, active: false);
        Build.Text("PauseHowToText", pauseHowTo.transform, 0, 0, "Hold the left or right of the screen to move.");
        var credit = Build.Image("CreditImage", pauseGo.transform, active: false);
        Build.Text("CreditText", credit.transform, 0, 0, "Made by the Meteor Pet team");
        Build.Set(pause, "howToImage", pauseHowTo);
        Build.Set(pause, "creditImage", credit);
        pauseGo.SetActive(false);
        ui.pauseParent = pauseGo;

        // Continue screen: the panel's tween ends in OnCompleteForeAnimation.
        var foreGo = Build.UI("ForeCanvas", ingameUI.transform);
        ui.foreCanvas = foreGo.AddComponent<Canvas>();
        var forePanel = Build.UI("ForePanel", foreGo.transform);
        var foreTween = Build.Tween(forePanel, DOTweenAnimationType.LocalMove, new Vector3(0, 2000, 0), 0.5f, relative: true);
        foreTween.onComplete.AddPersistentListener(ui, "OnCompleteForeAnimation");
        ui.foreParent = forePanel.transform;
        Build.Text("ContinueText", forePanel.transform, 0, 300, "Continue?");
        Build.Set(ui, "oneMoreButton", Build.Button("OneMore", forePanel.transform, 0, 0, ui, "OnOneMoreButton"));
        Build.Button("NoThanks", forePanel.transform, 0, -250, ui, "OnEndGameButton");
        foreGo.SetActive(false);

        var resultGo = Build.UI("Result", ingameUI.transform);
        ui.resultParent = resultGo;
        ResultScreen(resultGo, gm, earth, ui);

        // ---- the menu ----
        var menuGo = Build.UI("Menu", canvas);
        var menu = menuGo.AddComponent<MenuManager>();
        var menuMoney = Build.Text("MenuMoney", menuGo.transform, 516, 880, "0");
        var play = Build.Button("Play", menuGo.transform, 0, -2000, menu, "OnPlayButtonClick");
        var playIn = Build.Tween(play.gameObject, DOTweenAnimationType.LocalMove, new Vector3(0, -600, 0), 0.5f, autoPlay: true);
        for (int i = 1; i <= 5; i++) Build.Button("Difficulty" + i, menuGo.transform, -400 + 200 * (i - 1), -800, menu, "OnDifficultButtonClick", i);
        var selection = Build.Button("Collection", menuGo.transform, 400, -600, menu, "OnSelectionButtonClick");
        Build.Tween(selection.gameObject, DOTweenAnimationType.LocalMove, new Vector3(400, -600, 0), 0.5f, autoPlay: true);
        var rateFacebook = Build.Button("RateFacebook", menuGo.transform, -400, -600, menu, "OnRateFacebookButtonClick");
        Build.Tween(rateFacebook.gameObject, DOTweenAnimationType.LocalMove, new Vector3(-400, -600, 0), 0.5f, autoPlay: true);
        var rateImage = Build.Image("Rate", rateFacebook.transform);
        var facebookImage = Build.Image("Facebook", rateFacebook.transform);

        var petImage = Build.Image("Pet", menuGo.transform, -400, -380);
        var textBoxGo = Build.UI("TextBox", menuGo.transform, -95, -200, 400, 150);
        var textBox = textBoxGo.AddComponent<MenuPlayerTextBox>();
        var textBoxBackground = Build.Image("TextBoxBackground", textBoxGo.transform);
        textBoxBackground.color = new Color(1, 1, 1, 0);
        var dialog = Build.Text("Dialog", textBoxGo.transform, 0, 0, "");
        dialog.color = new Color(0.1f, 0.1f, 0.1f, 0);
        Build.Set(textBox, "background", textBoxBackground);
        Build.Set(textBox, "dialog", dialog);
        Build.Set(textBox, "playerImage", petImage);
        Build.Tween(textBoxGo, DOTweenAnimationType.LocalMove, new Vector3(0, -1500, 0), 0.5f, relative: true);
        var petButton = petImage.gameObject.AddComponent<Button>();
        var menuPet = petImage.gameObject.AddComponent<MenuPlayerImage>();
        menuPet.textBox = textBox;
        petButton.onClick.AddPersistentListener(menuPet, "OnPlayerClick");
        Build.Tween(petImage.gameObject, DOTweenAnimationType.LocalMove, new Vector3(0, -1500, 0), 0.5f, relative: true);

        Build.Set(menu, "earth", earthModel);
        Build.Set(menu, "ratePopup", Prefabs.RatePopup);
        Build.Set(menu, "menuEarthTransform", menuEarth.transform);
        Build.Set(menu, "ingameEarthTransform", earthGo.transform);
        Build.Set(menu, "menuUITransform", menuGo.transform);
        Build.Set(menu, "inGameUITransform", ingameUI.transform);
        Build.Set(menu, "titleWords", titleWords.transform);
        Build.Set(menu, "textBoxTransform", textBoxGo.transform);
        Build.Set(menu, "inGameMgr", gmGo);
        Build.Set(menu, "player", player);
        Build.Set(menu, "creator", creators);
        Build.Set(menu, "prExitWindow", Prefabs.ExitWindow);
        Build.Set(menu, "selectPlayerImage", petImage);
        Build.Set(menu, "textBoxBackground", textBoxBackground);
        Build.Set(menu, "moneyTextTransform", (RectTransform)menuMoney.transform);
        Build.Set(menu, "textBoxText", dialog);
        Build.Set(menu, "moneyText", menuMoney);
        Build.Set(menu, "selectionButton", selection);
        Build.Set(menu, "playButton", play);
        Build.Set(menu, "rateFacebookButton", rateFacebook);
        Build.Set(menu, "rateImage", rateImage);
        Build.Set(menu, "facebookImage", facebookImage);
        Build.Set(menu, "wordList", wordList);

        // ---- the cross-promotion, shown from the second launch on ----
        var crossCanvas = Build.UI("CrossCanvas", canvas);
        var cross = Build.Obj("CrossMarketing", null).AddComponent<CrossMarketingManager>();
        Build.Set(cross, "GetDataURL", Program.CrossPromotionUrl);
        cross.willShowAfterRetension = 1;
        cross.crossCanvas = crossCanvas;
        cross.img = Build.UI("PromoImage", crossCanvas.transform, 0, 0, 800, 1200).AddComponent<RawImage>();
        Build.Tween(cross.img.gameObject, DOTweenAnimationType.Scale, new Vector3(1, 1, 1), 0.3f);
        cross.buttonX = Build.Button("PromoX", crossCanvas.transform, 350, 550, cross, "GoMarket").gameObject;
        cross.buttonX.SetActive(false);
        cross.buttonCheck = Build.Button("PromoCheck", crossCanvas.transform, 0, -550, cross, "UIOut").gameObject;
        cross.buttonCheck.SetActive(false);
        crossCanvas.SetActive(false);

        // ---- references between the world objects ----
        gm.uiMgr = ui;
        gm.earthObject = earth;
        gm.earthModelObject = earthModel;
        gm.playerController = playerCtrl;
        gm.flowerCreator = flowerCreator;
        gm.clockSprite = clockSpriteGo;
        gm.slowScreenEffect = slowEffect;
        Build.Set(gm, "meteorCreator", meteorCreator);
        Build.Set(gm, "itemCreator", itemCreator);

        earth.uiMgr = ui;
        earth.itemCreator = itemCreator;
        earth.earthObjectTransform = earthModel.transform;
        earth.backgroundTransform = background.transform;
        earth.playerTransform = player.transform;

        playerCtrl.gameMgr = gm;
        playerCtrl.backgroundTransform = background.transform;
        playerCtrl.earthCollider = earthGo.GetComponent<SphereCollider>();
        playerCtrl.shieldObject = shieldGo;

        meteorCreator.gameMgr = gm;
        meteorCreator.uiMgr = ui;
        meteorCreator.backgroundTransform = background.transform;
        meteorCreator.meteorTransform = meteors.transform;
        meteorCreator.earthObject = earth;
        meteorCreator.playerController = playerCtrl;

        Build.Set(itemCreator, "gameMgr", gm);
        Build.Set(itemCreator, "uiMgr", ui);
        Build.Set(itemCreator, "backgroundTransform", background.transform);
        Build.Set(itemCreator, "prItemObject", Prefabs.Item);
        Build.Set(itemCreator, "playerTransform", player.transform);
        Build.Set(itemCreator, "coinParticle", coinParticle);
        Build.Set(itemCreator, "slowParticle", slowParticle);
        itemCreator.earthTransform = earthGo.transform;
        itemCreator.missileLauncher = launcherGo;

        Build.Set(launcher, "meteorCreator", meteorCreator);
        Build.Set(launcher, "meteorTransform", meteors.transform);
        Build.Set(launcher, "prMisslie", Prefabs.Missile.GetComponent<MissileObject>());
        Build.Set(launcher, "missileTransform", missiles.transform);
        Build.Set(launcher, "playerTransform", player.transform);
        Build.Set(launcher, "gameMgr", gm);
        Build.Set(launcher, "earthCollider", earthGo.GetComponent<SphereCollider>());

        Build.Set(coinCreator, "gameMgr", gm);
        Build.Set(coinCreator, "prCoinObject", Prefabs.Coin.GetComponent<CoinObject>());
        Build.Set(coinCreator, "prCoinUIObject", Prefabs.CoinUI.GetComponent<CoinUIObject>());
        Build.Set(coinCreator, "prCoinText", Prefabs.CoinText.GetComponent<CoinTextObject>());
        Build.Set(coinCreator, "uiCamera", uiCamera);
        Build.Set(coinCreator, "inGameUITransform", ingameUI.transform);
        Build.Set(coinCreator, "playerTransform", player.transform);
        Build.Set(coinCreator, "moneyTextTransform", moneyText.transform);
        Build.Set(coinCreator, "earthTransform", earthGo.transform);
        Build.Set(coinCreator, "backgroundTransform", background.transform);

        Build.Set(toCoin, "gameMgr", gm);
        Build.Set(toCoin, "meteorCreator", meteorCreator);
        Build.Set(toCoin, "coinCreator", coinCreator);
        Build.Set(toCoin, "meteorTransform", meteors.transform);

        Build.Set(flowerCreator, "gameMgr", gm);
        Build.Set(flowerCreator, "uiMgr", ui);
        Build.Set(flowerCreator, "earthCollider", earthGo.GetComponent<SphereCollider>());
        Build.Set(flowerCreator, "earthTransform", earthGo.transform);
        Build.Set(flowerCreator, "earthObjectTransform", earthModel.transform);
        Build.Set(flowerCreator, "playerTransform", player.transform);
        Build.Set(flowerCreator, "flowerObject", flowerGo);
        flower.gameMgr = gm;
        flower.uiMgr = ui;
        flower.playerTransform = player.transform;
        flower.backLight = Build.Sprite("BackLight", flowerGo.transform);
        flower.destroyParticle = Build.Obj("FlowerParticle", flowerGo.transform).AddComponent<ParticleSystem>();
    }

    static void ResultScreen(GameObject resultGo, GameManager gm, EarthObject earth, UIManager ui)
    {
        var result = resultGo.AddComponent<ResultUIManager>();
        var t = resultGo.transform;
        Build.Set(result, "gameMgr", gm);
        Build.Set(result, "earthObject", earth);
        Build.Set(result, "resultScoreText", Build.Text("ResultScore", t, 0, 500, ""));
        Build.Set(result, "bestScoreText", Build.Text("BestScore", t, 0, 350, ""));

        var buttons = Build.UI("Buttons", t, 0, -700);
        Build.Set(result, "buttonTransform", buttons.transform);
        string[] names = { "Home", "Ranking", "Achievement", "Share" };
        string[] handlers = { "OnHomeButton", "OnRankingButton", "OnAchievementButton", "OnShareButton" };
        for (int i = 0; i < names.Length; i++)
        {
            var b = Build.Button(names[i], buttons.transform, -375 + 250 * i, -300, result, handlers[i]);
            Build.Tween(b.gameObject, DOTweenAnimationType.LocalMove, new Vector3(0, 300, 0), 0.4f, relative: true);
            if (i == 1) Build.Set(result, "rankingButton", b);
            if (i == 2) Build.Set(result, "achievementButton", b);
            if (i == 3) Build.Set(result, "shareButton", b);
        }

        var freeCoin = Build.Button("FreeCoin", t, -250, -200, result, "OnFreeCoinButton");
        var freeCoinBackground = Build.Image("FreeCoinBackground", freeCoin.transform);
        var freeCoinImage = Build.Image("FreeCoinImage", freeCoin.transform);
        freeCoin.gameObject.AddComponent<ButtonAnimation>().imageList = new List<Image> { freeCoinBackground, freeCoinImage };
        Build.Set(result, "freeCoinButton", freeCoin);
        Build.Set(result, "freeCoinButtonBackground", freeCoinBackground);
        Build.Set(result, "freeCoinButtonImage", freeCoinImage);

        var gotcha = Build.Button("Gotcha", t, 250, -200, result, "OnGotchaButton");
        var gotchaBackground = Build.Image("GotchaBackground", gotcha.transform);
        var gotchaImage = Build.Image("GotchaImage", gotcha.transform);
        gotcha.gameObject.AddComponent<ButtonAnimation>().imageList = new List<Image> { gotchaBackground, gotchaImage };
        Build.Set(result, "gotchaButton", gotcha);
        Build.Set(result, "gotchaButtonBackground", gotchaBackground);
        Build.Set(result, "gotchaButtonImage", gotchaImage);

        var cash = Build.Button("Cash", t, 0, 0, result, "OnCashButton");
        var cashBackground = Build.Image("CashBackground", cash.transform);
        ((RectTransform)cashBackground.transform).sizeDelta = new Vector2(200, 140);
        Build.Set(result, "cashButton", cash);
        Build.Set(result, "cashButtonBackground", cashBackground);
        Build.Set(result, "cashButtonImage", Build.Image("CashImage", cash.transform));

        var store = Build.UI("Store", t, 0, 0, 700, 600);
        var purchases = new List<Button>();
        for (int i = 0; i < 4; i++) purchases.Add(Build.Button("Buy" + (i + 1), store.transform, 0, 200 - 130 * i, result, "OnCashPurchaseButton", i));
        Build.Set(result, "purchaseButtonList", purchases);
        Build.Set(result, "closeInAppButton", Build.Button("CloseStore", store.transform, 300, 280, result, "OnCloseInAppButton"));
        Build.Set(result, "inAppPurchase", store);
        store.SetActive(false);

        var coinIcon = Build.Image("CoinIcon", ui.moneyText.transform.parent, 400, 880);
        Build.Set(result, "coinUITransform", (RectTransform)coinIcon.transform);
        Build.Set(result, "freeCoinTransform", Build.UI("FreeCoins", t).transform);
        Build.Set(result, "coin", Prefabs.CoinUI);
        Build.Set(result, "prGotchaGameObject", Prefabs.Gotcha);
        Build.Set(result, "gotchaTransform", Build.UI("GotchaHolder", t).transform);
        Build.Set(result, "prExitWindow", Prefabs.ExitWindow);
        Build.Set(result, "uniShareObject", Build.Obj("UniShare", t).AddComponent<UniShare>());
        var loading = Build.Image("LoadingImage", t, active: false);
        Build.Set(result, "loadingImage", loading.gameObject);
        var freeHint = Build.UI("FreeCoinHint", t, -250, -50);
        Build.Text("FreeCoinHintText", freeHint.transform, 0, 0, "Watch a video for free coins!");
        Build.Set(result, "freeCoinTextBox", freeHint.transform);
        var gotchaHint = Build.UI("GotchaHint", t, 250, -50);
        Build.Text("GotchaHintText", gotchaHint.transform, 0, 0, "1000 coins: hatch a new pet!");
        Build.Set(result, "gotchaTextbox", gotchaHint.transform);
    }
}
