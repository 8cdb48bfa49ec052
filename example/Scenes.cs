// The scenes: builds scenes 0, 1 and 2 in code, with the real scripts, as the engine would load them from scene files.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The engine's scene builder: the prefabs on the first call of a Boot, then scene index.</summary>
    public static void Build(int index)
    {
        // Boot clears the prefabs first, so each Boot rebuilds them on its first scene build. Any
        // index other than 0 or 1, for example 2 or 5, builds the game scene.
        if (!Prefabs.Built) Prefabs.BuildAll();
        if (index == 0) Splash();
        else if (index == 1) Menu();
        else Game();
    }

    /// <summary>Sets a script's private serialized field, as a scene file does.</summary>
    public static void Set(object target, string field, object value)
    {
        // Walks up the base classes because GetField with NonPublic does not return private fields
        // declared in a base type.
        FieldInfo info = null;
        // The loop stops at the most derived class that declares the name.
        for (Type t = target.GetType(); info == null && t != null; t = t.BaseType)
            info = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // A misspelt field name fails loudly here instead of leaving the field unset.
        if (info == null) throw new MissingFieldException(target.GetType().Name, field);
        // A value of the wrong type makes SetValue throw an ArgumentException.
        info.SetValue(target, value);
    }

    // Scene 0: the splash, with the object kept through every later scene.
    static void Splash()
    {
        // This object's name is used as it stands.
        GameObject keep = Obj("DonotDestory");
        // Clone gives GameModeSave its own array, so replacing its entries leaves Prefabs.Players
        // intact. The prefabs themselves are shared, not copied.
        keep.AddComponent<GameModeSave>().prefabs = (GameObject[])Prefabs.Players.Clone();
        keep.AddComponent<LifeController>();
        MainCamera();
        Transform canvas = Canvas();
        // LogoBg starts inactive, so the Logo beneath it is hidden until LogoBg is activated.
        Transform logoBg = Img("LogoBg", canvas, 0, 0, false).transform;
        Image logo = Img("Logo", logoBg, 0, 0);
        // The logo starts fully transparent.
        logo.color = new Color(1, 1, 1, 0);
        // The Logo script receives this Image through its private "logo" field.
        Set(canvas.gameObject.AddComponent<Logo>(), "logo", logo);
        canvas.gameObject.AddComponent<StartClick>();
    }

    // Scene 1: the menu, with the ranking, the shop and the life counter.
    static void Menu()
    {
        // Audio is built first so the AudioController can be handed to PlayerImgBtn and Btn.
        AudioController ac = Audio();
        AudioSource music = Obj("Music").AddComponent<AudioSource>();
        // ReturnKeyToExit gets the music source it refers to.
        music.gameObject.AddComponent<ReturnKeyToExit>().audioSource = music;
        Obj("Share").AddComponent<Share>();
        MainCamera();
        Transform canvas = Canvas();
        // One Btn on the canvas serves as the target for most menu buttons. Its fields are set at
        // the end, once the panels they point to exist.
        Btn btn = canvas.gameObject.AddComponent<Btn>();

        Button playerImg = Button("PlayerImg", canvas, 0, 400);
        // The faces follow the same character order as Prefabs.Players.
        var faces = new Sprite[] { new Sprite("FaceNormal"), new Sprite("FacePirate"), new Sprite("FaceWarrior"),
            new Sprite("FaceNinja"), new Sprite("FacePanda"), new Sprite("FaceNoMouth") };
        // The button starts with the NORMAL face.
        playerImg.GetComponent<Image>().sprite = faces[0];
        PlayerImgBtn pib = playerImg.gameObject.AddComponent<PlayerImgBtn>();
        Set(pib, "images", faces);
        Set(pib, "ac", ac);
        playerImg.onClick.AddListener(pib.RandomImage);

        // The three mode buttons are stacked at y 150, 20 and -110, each with a child label.
        ModeButton("ChallengeBtn", canvas, 150, "Challenge").onClick.AddListener(btn.ChallengeMode);
        ModeButton("TimeBtn", canvas, 20, "Time").onClick.AddListener(btn.TimeMode);
        ModeButton("PropBtn", canvas, -110, "Classic").onClick.AddListener(btn.PropMode);

        // The bottom row places four buttons at y -400, with x at -240, -80, 80 and 240.
        Button rankBtn = Button("RankBtn", canvas, -240, -400);
        rankBtn.onClick.AddListener(btn.ShowRankingList);
        // Rank and RankPnl both start inactive and are handed to Btn at the end.
        GameObject rank = Img("Rank", canvas, 0, 100, false).gameObject;
        rank.AddComponent<Animator>();
        GameObject rankPnl = Img("RankPnl", canvas, 0, 100, false).gameObject;
        // The three best scores start as "0".
        Label("PropBestTxt", rankPnl.transform, 0, 100, "0");
        Label("TimeBestTxt", rankPnl.transform, 0, 0, "0");
        Label("ChallengeBestTxt", rankPnl.transform, 0, -100, "0");
        Button("CloseRankBtn", rankPnl.transform, 250, 250).onClick.AddListener(btn.CloseRankingList);

        GameObject shopPnl = Shop(canvas);
        Button("ShopBtn", canvas, -80, -400).onClick.AddListener(btn.ShowShop);
        Button("ShareBtn", canvas, 80, -400).onClick.AddListener(btn.ShareImg2);
        Button audioBtn = Button("AudioBtn", canvas, 240, -400);
        Sprite audioOn = new Sprite("AudioOn"), audioOff = new Sprite("AudioOff");
        IniAudioImg icon = audioBtn.gameObject.AddComponent<IniAudioImg>();
        icon.on = audioOn;
        icon.off = audioOff;
        audioBtn.onClick.AddListener(btn.AudioBtn);
        Button("QuitBtn", canvas, -300, 580).onClick.AddListener(btn.QuitGame);

        // The ad panel starts inactive.
        GameObject adPnl = Img("AdPnl", canvas, 0, 0, false).gameObject;
        // The listeners run in the order they are added: ShowAdPnl, then HideAudioBtn.
        Button adBtn = Button("AdBtn", canvas, 300, 480);
        adBtn.onClick.AddListener(btn.ShowAdPnl);
        adBtn.onClick.AddListener(btn.HideAudioBtn);
        // Closing runs in reverse of opening: the panel is hidden, then the audio button is shown
        // again.
        Button closeAd = Button("CloseAdBtn", adPnl.transform, 250, 250);
        // The lambda captures adPnl, so no Btn field is needed to close it.
        closeAd.onClick.AddListener(() => adPnl.SetActive(false));
        closeAd.onClick.AddListener(btn.ShowAudioBtn);
        GameObject addLifePnl = AddLifePnl(canvas);

        // The life panel is active from the start, with LifeTxt showing "5".
        Transform lifePnl = Img("LifePnl", canvas, -200, 480).transform;
        Img("LifeIcon", lifePnl, -60, 0);
        Label("LifeTxt", lifePnl, 0, 0, "5");
        Label("LifeTimeTxt", lifePnl, 80, 0, "0");
        lifePnl.gameObject.AddComponent<LifeRefresh>();

        // The Darts script is given the canvas as its parent.
        Image darts = Img("Darts", canvas, 250, 250);
        darts.gameObject.AddComponent<Darts>().parent = canvas;
        Img("DartsTip", darts.transform, 0, 60).gameObject.AddComponent<FixTip>();

        // Private fields are set by name through Set; public ones are assigned directly below.
        Set(btn, "rank", rank);
        Set(btn, "rankPnl", rankPnl);
        Set(btn, "rankBtn", rankBtn.gameObject);
        Set(btn, "shopPnl", shopPnl);
        Set(btn, "adPnl", adPnl);
        Set(btn, "addLifePnl", addLifePnl);
        Set(btn, "ac", ac);
        btn.audioOn = audioOn;
        btn.audioOff = audioOff;
        btn.audioImg = audioBtn.GetComponent<Image>();
        btn.pib = pib;
        btn.audioSource = music;
    }

    // The shop panel of scene 1: six characters, four to a page.
    static GameObject Shop(Transform canvas)
    {
        // The shop panel starts hidden; ShowShop is wired to ShopBtn in Menu.
        GameObject shopPnl = Img("ShopPnl", canvas, 0, 0, false).gameObject;
        Shop shop = shopPnl.AddComponent<Shop>();
        // ItemPnl is a plain container, 100 px above the panel's centre.
        Transform itemPnl = Obj("ItemPnl", shopPnl.transform, 0, 100).transform;
        GameObject buyPnl = Img("BuyPnl", shopPnl.transform, 0, 0, false).gameObject;
        Label("BuyTxt", buyPnl.transform, 0, 50, "Buy?");
        Button("BuyBtn", buyPnl.transform, 0, -50);
        // UnlockPnl is a plain object that starts inactive, holding a scaled-up effect image and
        // the unlocked image.
        GameObject unlockPnl = Obj("UnlockPnl", shopPnl.transform, 0, 0, false);
        Image effect = Img("UnlockEffect", unlockPnl.transform, 0, 0);
        effect.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        Img("UnlockImg", effect.transform, 0, 0);

        // Same names and order as the player prefabs.
        string[] names = { "ChaNormal", "ChaPirate", "ChaWarrior", "ChaNinja", "ChaPanda", "ChaNoMouth" };
        shop.items = new List<Button>();
        for (int i = 0; i < names.Length; i++)
        {
            // i%2 picks the column (-150 or 150) and i%4<2 picks the row (150 or -150). Only the
            // first four items start active. Item 4 lands at (-150, 150) and item 5 at (150, 150),
            // the slots of items 0 and 1.
            Button item = Button(names[i], itemPnl, i % 2 == 0 ? -150 : 150, i % 4 < 2 ? 150 : -150, i < 4);
            SellItem sell = item.gameObject.AddComponent<SellItem>();
            sell.Name = names[i];
            sell.EventName = "Select " + names[i];
            // Prices rise by 50 per item: 0, 50, 100, 150, 200, 250.
            sell.sellPrice = i * 50;
            sell.spSelect = new Sprite(names[i] + "Selected");
            sell.spUnSelect = new Sprite(names[i]);
            sell.unlockSprite = new Sprite(names[i] + "Unlocked");
            item.GetComponent<Image>().sprite = sell.spUnSelect;
            // Every item gets a Shade, a Lock and a price label as children; the price label
            // starts empty.
            Img("Shade", item.transform, 0, 0);
            Img("Lock", item.transform, 0, 40);
            Label("PriceTxt", item.transform, 0, -80, "");
            shop.items.Add(item);
        }
        shop.shopPnl = shopPnl;
        shop.itemPnl = itemPnl.gameObject;
        shop.buyPnl = buyPnl;
        shop.unlockPnl = unlockPnl;
        // The coin text starts as "0000".
        shop.txtCoin = Label("CoinTxt", shopPnl.transform, 200, 450, "0000");
        // The next and previous buttons are only stored on the Shop; no listener is added to them
        // here.
        shop.nextBtn = Button("NextBtn", shopPnl.transform, 300, -350);
        shop.preBtn = Button("PreBtn", shopPnl.transform, -300, -350);
        Button("CloseShopBtn", shopPnl.transform, 300, 500).onClick.AddListener(shop.CloseShopPnl);
        // The "Not enough coins" tip starts hidden.
        shop.tips = Label("ShopTips", shopPnl.transform, 0, -450, "Not enough coins", false).gameObject;
        return shopPnl;
    }

    // Scene 2: the game, with its HUD and panels.
    static void Game()
    {
        AudioController ac = Audio();
        Obj("Share").AddComponent<Share>();
        GameObject cam = MainCamera();
        // The camera sits at y 10 with a half-height of 15, so its lowest visible y is -5. The
        // border below, at -5.6, lies just under that edge.
        CameraFlw follow = cam.AddComponent<CameraFlw>();
        // As a child of the camera, the border moves with it.
        GameObject border = Obj("Border", cam.transform);
        // The world position is set after parenting, so -5.6 is a world y.
        border.transform.position = new Vector3(0, -5.6f, 0);
        border.tag = "Border";
        BoxCollider2D borderBox = border.AddComponent<BoxCollider2D>();
        borderBox.size = new Vector2(20, 1);
        // The border is a trigger 20 wide and 1 high tagged "Border", handed to CameraFlw as
        // m_Collider.
        borderBox.isTrigger = true;
        follow.m_Collider = borderBox;

        // Grass is a root object at y -4.42.
        GameObject grass = Obj("Grass", null, 0, -4.42f);
        grass.AddComponent<SpriteRenderer>().sprite = new Sprite("Grass");
        // A non-trigger box 2 high, so bodies collide with it; its top is at y -3.42.
        grass.AddComponent<BoxCollider2D>().size = new Vector2(20, 2);
        // The grass tip sits 3 units above the grass and is given to the Grass script.
        grass.AddComponent<Grass>().tips = Obj("GrassTip", grass.transform, 0, 3);

        Transform canvas = Canvas();
        // UiController sits on the canvas; most of its private fields are filled through Set
        // below.
        UiController uc = canvas.gameObject.AddComponent<UiController>();
        GameObject scorePnl = Obj("ScorePnl", canvas, 0, 560);
        Set(uc, "scorePnl", scorePnl);
        // The score panel's Animator and its ScoreTxt label are stored in the fields named here.
        Set(uc, "scoreAnimator", scorePnl.AddComponent<Animator>());
        // ScoreTxt is stored in the field "rewardPropTxt", as named.
        Set(uc, "rewardPropTxt", Label("ScoreTxt", scorePnl.transform, 0, 0, "0"));

        GameObject addLifePnl = AddLifePnl(canvas);
        GameObject overPnl = Img("OverPnl", canvas, 0, 0, false).gameObject;
        Transform egg = Img("Egg", overPnl.transform, 0, 250).transform;
        Button again = Button("AgainBtn", overPnl.transform, 0, -250);
        // Each over panel gets its own Btn. Only this one has againBtn set.
        Btn againBtn = again.gameObject.AddComponent<Btn>();
        Set(againBtn, "againBtn", again);
        Set(againBtn, "uc", uc);
        Set(againBtn, "ac", ac);
        Set(againBtn, "addLifePnl", addLifePnl);
        again.onClick.AddListener(againBtn.AgainGame);
        Button("MenuBtn", overPnl.transform, -200, -400).onClick.AddListener(againBtn.BackToMenu);
        Button("ShareBtn", overPnl.transform, 200, -400).onClick.AddListener(againBtn.ShareImg1);
        Set(uc, "nowTxt", Label("NowTxt", overPnl.transform, 0, 80, "0"));
        Set(uc, "maxTxt", Label("MaxTxt", overPnl.transform, 0, -50, "0"));
        // Five hearts spaced 120 px apart: x = -240 + 120·i gives -240, -120, 0, 120 and 240.
        uc.hearts = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Each HeartMove targets the Egg image on the over panel.
            uc.hearts[i] = Img("Heart" + (i + 1), overPnl.transform, -240 + 120 * i, 450).gameObject;
            uc.hearts[i].AddComponent<HeartMove>().egg = egg;
        }

        // The teach-mode over panel mirrors the normal one, but its Btn gets teachModeEggPos and
        // no againBtn.
        GameObject teachOverPnl = Img("TeachOverPnl", canvas, 0, 0, false).gameObject;
        Transform teachEgg = Img("TeachEgg", teachOverPnl.transform, 0, 250).transform;
        Button teachAgain = Button("TeachAgainBtn", teachOverPnl.transform, 0, -250);
        Btn teachBtn = teachAgain.gameObject.AddComponent<Btn>();
        Set(teachBtn, "uc", uc);
        Set(teachBtn, "ac", ac);
        Set(teachBtn, "addLifePnl", addLifePnl);
        // Assigned directly because teachModeEggPos is public.
        teachBtn.teachModeEggPos = teachEgg;
        teachAgain.onClick.AddListener(teachBtn.AgainGameInTeachMode);
        Label("TeachScoreTxt", teachOverPnl.transform, 0, 80, "0");
        Button("TeachMenuBtn", teachOverPnl.transform, 0, -400).onClick.AddListener(teachBtn.BackToMenu);
        Set(uc, "overPnl", overPnl);
        Set(uc, "teachModeOverPnl", teachOverPnl);

        GameObject timeImg = Img("TimeImg", canvas, 0, 450, false).gameObject;
        Set(uc, "timeImg", timeImg);
        Set(uc, "timeTxt", Label("TimeTxt", timeImg.transform, 0, 0, "30"));
        // The tip, practice image, no-lives tip and countdown number all start hidden.
        Set(uc, "tipTxt", Label("NewbeeTip", canvas, 0, 200, "Tap to jump; pass through your own colour", false));
        Set(uc, "practiceOjb", Img("Practice", canvas, 0, -300, false).gameObject);
        Set(uc, "tips", Label("NoLifeTips", canvas, 0, -520, "No lives left", false).gameObject);
        Set(uc, "numberTxt", Label("NumberTxt", canvas, 0, 0, "3", false));
        Set(uc, "teachBg", new Sprite("TeachBg"));
        Set(uc, "normalBg", new Sprite("NormalBg"));
        // The revive panel's watch button calls WatchReborn; the add-score panel's calls
        // WatchAddScore.
        Set(uc, "watchVedioRbPnl", VideoPnl(canvas, "RebornPnl", "WatchRebornBtn", "GiveUpRebornBtn", true));
        Set(uc, "watchVedioAddLifePnl", VideoPnl(canvas, "AddScorePnl", "WatchAddScoreBtn", "GiveUpAddScoreBtn", false));

        // PropTipBtn starts hidden and is stored on both UiController and PropDescribeBtn.
        Button propTip = Button("PropTipBtn", canvas, 300, 450, false);
        propTip.onClick.AddListener(uc.ShowPropPnl);
        uc.propBtn = propTip.gameObject;
        GameObject propPnl = Img("PropPnl", canvas, 0, 0, false).gameObject;
        PropDescribeBtn describe = propPnl.AddComponent<PropDescribeBtn>();
        // Four sprites in the order candy, shield, double and bomb.
        Set(describe, "m_PropSp", new[] { new Sprite("Candy"), new Sprite("Shield"), new Sprite("Double"), new Sprite("Bomb") });
        Set(describe, "ac", ac);
        describe.m_Image = Img("PropImg", propPnl.transform, 0, 200);
        describe.m_DescribeName = Label("NameTxt", propPnl.transform, 0, 50, "");
        describe.m_DescribeTxt = Label("DescribeTxt", propPnl.transform, 0, -100, "");
        // LeftBtn starts inactive while RightBtn starts active.
        Button left = Button("LeftBtn", propPnl.transform, -250, 0, false);
        left.onClick.AddListener(describe.OnBtnLeft);
        Button right = Button("RightBtn", propPnl.transform, 250, 0);
        right.onClick.AddListener(describe.OnBtnRight);
        Button("ClosePropBtn", propPnl.transform, 250, 350).onClick.AddListener(describe.CloseThisPnl);
        describe.leftBtn = left.gameObject;
        describe.rightBtn = right.gameObject;
        describe.tipBtn = propTip.gameObject;
        Set(uc, "propPnl", propPnl);

        UsePnlBtn usePnl = Img("UsePnl", canvas, 0, 0, false).gameObject.AddComponent<UsePnlBtn>();
        Button("UseCandyBtn", usePnl.transform, -200, 0).onClick.AddListener(usePnl.UseCandy);
        Button("UseShieldBtn", usePnl.transform, 0, 0).onClick.AddListener(usePnl.UseShield);
        Button("UseDoubleBtn", usePnl.transform, 200, 0).onClick.AddListener(usePnl.UseDouble);
        Button("CloseUseBtn", usePnl.transform, 250, 250).onClick.AddListener(usePnl.CloseThisBtn);
        // UseBtn only activates the use panel; CloseUseBtn is wired to the panel's own
        // CloseThisBtn.
        Button("UseBtn", canvas, -300, 450).onClick.AddListener(() => usePnl.gameObject.SetActive(true));

        // GameController is created last, so every prefab and UI reference handed to it already
        // exists.
        GameController gc = Obj("GameController").AddComponent<GameController>();
        Set(gc, "circlePrefab", Prefabs.Ring);
        Set(gc, "circlePrefabInTeachMode", Prefabs.TeachRing);
        Set(gc, "changePropPrefab", Prefabs.ChangeItem);
        Set(gc, "rewardPropPrefab", Prefabs.RewardItem);
        Set(gc, "skyPrefab", Prefabs.SkyTile);
        Set(gc, "effPrefab", Prefabs.EggItem);
        Set(gc, "timePropPrefab", Prefabs.TimeItem);
        Set(gc, "sandyPropPrefab", Prefabs.CandyItem);
        Set(gc, "doublePropPrefab", Prefabs.DoubleItem);
        Set(gc, "shieldPropPrefab", Prefabs.ShieldItem);
        Set(gc, "bombPropPrefab", Prefabs.BombItem);
        // The parents and start points: rings start at y 9, sky tiles at y 20, and the props and
        // rings are grouped under objects at the origin.
        Set(gc, "pos", Obj("CircleStart", null, 0, 9).transform);
        Set(gc, "bgStartTrans", Obj("SkyStart", null, 0, 20).transform);
        Set(gc, "propTrans", Obj("Props").transform);
        Set(gc, "circleTrans", Obj("Circles").transform);
        Set(gc, "uc", uc);
    }

    // A video panel of scene 2 (revive or add score): watch and give-up buttons.
    static GameObject VideoPnl(Transform canvas, string name, string watch, string giveUp, bool reborn)
    {
        // The panel starts hidden.
        GameObject pnl = Img(name, canvas, 0, 0, false).gameObject;
        WatchVedioController wvc = pnl.AddComponent<WatchVedioController>();
        Button watchBtn = Button(watch, pnl.transform, 0, 0);
        // The reborn flag picks which reward handler the watch button calls.
        if (reborn) watchBtn.onClick.AddListener(wvc.WatchReborn);
        else watchBtn.onClick.AddListener(wvc.WatchAddScore);
        Button(giveUp, pnl.transform, 0, -200).onClick.AddListener(wvc.GiveUp);
        return pnl;
    }

    /// <summary>
    /// Used by both the menu and the game scene; the close button's lambda captures this scene's
    /// panel.
    /// </summary>
    static GameObject AddLifePnl(Transform canvas)
    {
        GameObject pnl = Img("AddLifePnl", canvas, 0, 0, false).gameObject;
        Button("CloseAddLifeBtn", pnl.transform, 250, 250).onClick.AddListener(() => pnl.SetActive(false));
        return pnl;
    }

    static AudioController Audio()
    {
        GameObject go = Obj("AudioController");
        // Ten AudioSources share one object and reach the controller as a single array.
        var sources = new AudioSource[10];
        for (int i = 0; i < sources.Length; i++) sources[i] = go.AddComponent<AudioSource>();
        AudioController ac = go.AddComponent<AudioController>();
        // Set fills the controller's private "audioSources" field.
        Set(ac, "audioSources", sources);
        return ac;
    }

    static GameObject MainCamera()
    {
        GameObject go = Obj("Main Camera");
        // Ten units above the origin, looking along +z from z -10.
        go.transform.position = new Vector3(0, 10, -10);
        go.tag = "MainCamera";
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        // A half-height of 15 world units shows 30 units vertically, from y -5 to 25 at this
        // camera height.
        cam.orthographicSize = 15;
        return go;
    }

    /// <summary>The UI root; its children's positions are screen pixels around the centre.</summary>
    static Transform Canvas() => Obj("Canvas", null, 360, 640).transform;

    /// <summary>An object under parent (or at the root) at local (x, y).</summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // The parent is set before the local position, so x and y are relative to the parent; for
        // a root object they are world coordinates.
        if (parent != null) go.transform.parent = parent;
        // Applied after parenting, so the offset is local.
        go.transform.localPosition = new Vector3(x, y, 0);
        // Deactivation comes after positioning; children added later stay hidden with this object.
        if (!active) go.SetActive(false);
        return go;
    }

    static Image Img(string name, Transform parent, float x, float y, bool active = true)
    {
        Image img = Obj(name, parent, x, y, active).AddComponent<Image>();
        // The sprite takes the object's name, so every Img and Button shows a sprite with its own
        // name.
        img.sprite = new Sprite(name);
        return img;
    }

    static Text Label(string name, Transform parent, float x, float y, string text, bool active = true)
    {
        Text label = Obj(name, parent, x, y, active).AddComponent<Text>();
        label.text = text;
        // Black is the colour that Host.Show leaves unnamed.
        label.color = Color.black;
        return label;
    }

    /// <summary>
    /// Every button is an Img with a Button added, so it also has an Image.
    /// </summary>
    static Button Button(string name, Transform parent, float x, float y, bool active = true) =>
        Img(name, parent, x, y, active).gameObject.AddComponent<Button>();

    // A menu mode button: its Text turns red while pressed (ButtonPress).
    static Button ModeButton(string name, Transform canvas, float y, string text)
    {
        Button button = Button(name, canvas, 0, y);
        // The child label is named "Text" and stored in ButtonPress's private m_Text field.
        Set(button.gameObject.AddComponent<ButtonPress>(), "m_Text", Label("Text", button.transform, 0, 0, text));
        return button;
    }
}
