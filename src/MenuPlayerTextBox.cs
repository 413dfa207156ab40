/*
 * Speech bubble that follows the menu character every frame and shows a random dialog taken from
 * Util.GetDialogInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPlayerTextBox : MonoBehaviour
{
    [SerializeField]
    private Image background;
    [SerializeField]
    private Text dialog;
    [SerializeField]
    private Image playerImage;

    public DialogInfo dialogInfo;

    private RectTransform ownTransform;

    private void Awake()
    {
        ownTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        // The sprite's bounds are multiplied by fixed factors and added to the character's
        // anchored position, which places the bubble to the side of and above the character.
        ownTransform.anchoredPosition = playerImage.GetComponent<RectTransform>().anchoredPosition + new Vector2(playerImage.sprite.bounds.extents.x * 205, playerImage.sprite.bounds.size.y * 120);
    }

    public void SetDialog()
    {
        // Integer Random.Range excludes 9, so dialog ids 1 through 8 can be drawn.
        int t = Random.Range(1, 9);
        dialogInfo = Util.GetDialogInfo(t);
        dialog.text = dialogInfo.Dialog;
    }
}
