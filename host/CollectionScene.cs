using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "collection" scene: the row of 31 pets to browse, select or buy.
/// </summary>
public static class CollectionScene
{
    static GameObject character;

    public static void Make()
    {
        Build.Audio();
        var canvas = Build.Canvas("CollectionCanvas", out _, 2000);
        var selection = Build.UI("Selection", canvas).AddComponent<SelectionManager>();

        if (character == null)
        {
            character = Build.UI("Character", Engine.PrefabRoot);
            Build.Set(character.AddComponent<SelectionCharacter>(), "characterImage", Build.Image("CharacterImage", character.transform));
        }
        Build.Set(selection, "prSelectionCharacter", character);

        var scroll = Build.UI("ScrollView", canvas).AddComponent<ScrollRect>();
        scroll.content = (RectTransform)Build.UI("Characters", scroll.transform).transform;
        Build.Set(selection, "scrollRect", scroll);
        Build.Set(selection, "charactersTransform", scroll.content);
        Build.Set(selection, "centerTransform", (RectTransform)Build.UI("Center", canvas, 0, 90).transform);

        Build.Set(selection, "characterName", Build.Text("CharacterName", canvas, 0, 500, ""));
        Build.Set(selection, "rarityText", Build.Text("Rarity", canvas, 0, 420, ""));
        Build.Set(selection, "abilityText", Build.Text("Ability", canvas, 0, 340, ""));
        var selectBuy = Build.Button("SelectBuy", canvas, 0, -400, selection, "OnBuySelectButton");
        Build.Set(selection, "selectBuyButton", selectBuy);
        Build.Set(selection, "checkImage", Build.Image("Check", selectBuy.transform));
        Build.Set(selection, "buyText", Build.Text("BuyText", selectBuy.transform, -50, 0, "BUY"));
        Build.Set(selection, "priceText", Build.Text("Price", selectBuy.transform, 50, 0, ""));
        Build.Set(selection, "restoreButton", Build.Button("Restore", canvas, 400, -800, selection, "OnRestoreButton"));
        Build.Button("Back", canvas, -400, 850, selection, "OnBackButton");

        var loading = Build.UI("LoadingScreen", canvas);
        var restore = loading.AddComponent<RestoreLoadingScreen>();
        restore.dinoImage = Build.Image("WaitingPet", loading.transform);
        restore.watingText = Build.Text("WaitingText", loading.transform, 0, -200, "");
        loading.SetActive(false);
        Build.Set(selection, "loadingScreen", loading);
    }
}
