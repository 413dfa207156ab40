/*
 * Builds the prize-draw screen once as a tree of UI objects and hands each piece to the
 * GotchaManager on its root by field name through Build.Set. Ladder lines, eggs and slot buttons
 * all sit at x = (i - 1.5) * 180, which gives -270, -90, 90 and 270, so slot i, ladder line i and
 * egg i line up vertically. The ladders, the pet's result texts, the OK button and the foreground
 * start hidden.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prize-draw screen the result screen instantiates: four ladders whose nodes follow Util's
/// numbering, four eggs, the walking pet, the slot buttons and the cover.
/// </summary>
public static class GotchaPrefab
{
    public static GameObject Make()
    {
        var root = Build.UI("Gotcha", Engine.PrefabRoot, 0, 0, Screen.width, Screen.height);
        var gotcha = root.AddComponent<GotchaManager>();
        var t = root.transform;
        Build.Image("GotchaBackground", t);

        // Node (row, line) sits on its line, row 0 at the slots and the last row under the eggs.
        var ladders = new List<GameObject>();
        // Ladders are named from 1, like Util's _ladder argument (1-4), but stored in ladderList
        // from index 0.
        for (int l = 1; l <= 4; l++)
        {
            var ladder = Build.UI("Ladder" + l, t);
            ladder.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            ladder.AddComponent<LadderObject>();
            // Nodes are made row by row and line by line, so the nth node made is node n in Util's
            // numbering, row * 4 + line. Rows run from 0 to LadderRows + 1 (7 rows) at y = -121 +
            // row * 350 / 6: row 0 at -121 and row 6 at 229, about 58.3 apart before the 0.8
            // scale.
            for (int row = 0; row <= Util.LadderRows + 1; row++)
                for (int line = 0; line < Util.LadderLines; line++)
                    Build.UI("Node" + row + "_" + line, ladder.transform, (line - 1.5f) * 180, -121 + row * 350f / (Util.LadderRows + 1)).tag = "LadderNode";
            ladder.SetActive(false);
            ladders.Add(ladder);
        }
        Build.Set(gotcha, "ladderList", ladders);

        var eggs = Build.UI("Eggs", t, 0, 700);
        var eggList = new List<GameObject>();
        for (int i = 0; i < Util.LadderLines; i++)
        {
            var eggGo = Build.UI("Egg" + (i + 1), eggs.transform, (i - 1.5f) * 180, 0);
            var egg = eggGo.AddComponent<EggObject>();
            // The shake grows the egg to 1.2 and yoyos back, taking 0.3 s each way. When both
            // loops end it calls the egg's OnCompleteAnimation.
            var shake = Build.Tween(eggGo, DOTweenAnimationType.Scale, new Vector3(1.2f, 1.2f, 1.2f), 0.3f, loops: 2, loopType: LoopType.Yoyo);
            shake.onComplete.AddPersistentListener(egg, "OnCompleteAnimation");
            var crust = Build.Image("EggCrust", eggGo.transform);
            // The move is relative, so the crust lifts 80 units from wherever it stands.
            Build.Tween(crust.gameObject, DOTweenAnimationType.LocalMove, new Vector3(0, 80, 0), 0.3f, relative: true);
            Build.Set(egg, "eggCrust", crust);
            Build.Set(egg, "eggAss", Build.Image("EggBottom", eggGo.transform));
            Build.Set(egg, "eggCover", Build.Image("EggCover", eggGo.transform));
            egg.dinoImage = Build.Image("NewPet", eggGo.transform);
            Build.Tween(egg.dinoImage.gameObject, DOTweenAnimationType.Scale, new Vector3(1.5f, 1.5f, 1.5f), 0.5f, id: "Birth");
            eggList.Add(eggGo);
        }
        Build.Set(gotcha, "eggList", eggList);
        Build.Set(gotcha, "eggTransform", eggs.transform);

        var player = Build.Image("GotchaPet", t, 0, -330);
        // The pet's tweens carry ids so that each can be played on its own. Rot rocks 10 degrees
        // forever, Attack jabs 30 units right twice (4 yoyo loops), and Kiss pulses to 1.2 three
        // times (6 loops).
        Build.Tween(player.gameObject, DOTweenAnimationType.LocalRotate, new Vector3(0, 0, 10), 0.3f, id: "Rot", loops: -1, loopType: LoopType.Yoyo);
        Build.Tween(player.gameObject, DOTweenAnimationType.LocalMove, new Vector3(30, 0, 0), 0.1f, id: "Attack", relative: true, loops: 4, loopType: LoopType.Yoyo);
        Build.Tween(player.gameObject, DOTweenAnimationType.Scale, new Vector3(1.2f, 1.2f, 1.2f), 0.25f, id: "Kiss", loops: 6, loopType: LoopType.Yoyo);
        Build.Set(gotcha, "playerImage", player);

        var slots = Build.UI("Slots", t, 0, -450);
        // Each slot button calls OnButtonClick with its index 0-3, the same index Util takes as
        // _slot.
        for (int i = 0; i < Util.LadderLines; i++) Build.Button("Slot" + (i + 1), slots.transform, (i - 1.5f) * 180, 0, gotcha, "OnButtonClick", i);
        Build.Set(gotcha, "buttonsTransform", slots);

        var cover = Build.Image("Cover", t);
        cover.gameObject.AddComponent<Outline>();
        Build.Set(gotcha, "coverImage", cover);
        Build.Set(gotcha, "coverText", Build.Text("CoverText", cover.transform, 0, 300, "PRIZE DRAW"));
        Build.Set(gotcha, "coverCoinImage", Build.Image("CoverCoin", cover.transform, -100, 150));
        Build.Set(gotcha, "coverCoinText", Build.Text("CoverCoinText", cover.transform, 50, 150, "1,000"));
        Build.Set(gotcha, "coverGuideText", Build.Text("CoverGuideText", cover.transform, 0, 0, "Pick a slot!"));

        var foreground = Build.Image("GotchaForeground", t, active: false);
        foreground.color = new Color(0, 0, 0, 0);
        Build.Set(gotcha, "foreGround", foreground);
        Build.Set(gotcha, "charNameText", Build.Text("PetName", t, 0, -300, "", active: false));
        Build.Set(gotcha, "charRarityText", Build.Text("PetRarity", t, 0, -380, "", active: false));
        Build.Set(gotcha, "charAbilityText", Build.Text("PetAbility", t, 0, -460, "", active: false));
        var ok = Build.Button("OK", t, 0, -650, gotcha, "OnOkButtonClicked");
        ok.gameObject.SetActive(false);
        Build.Set(gotcha, "okButton", ok);
        Build.Button("Close", t, 450, 850, gotcha, "OnCloseButtonClick");

        // The heart is built under the prefab holder rather than under this screen; only a
        // reference to it goes to the manager.
        var heart = Build.UI("KissHeart", Engine.PrefabRoot);
        Build.Set(heart.AddComponent<GotchaKissHeart>(), "heartImage", heart.AddComponent<Image>());
        Build.Set(gotcha, "kissHeart", heart);
        return root;
    }
}
