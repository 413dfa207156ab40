/*
 * Drives the menu character. It loads two frames of the current character, asks the text box for a
 * random dialog, and uses the dialog type to decide whether the character can be caught. After a 3
 * second delay, MoveUpdate walks it left or right and redraws the direction every 3 seconds.
 * MoveUpdate also starts AnimationUpdate, which swaps frames every 0.3 seconds. Clicking a
 * catchable character draws a new dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuPlayerImage : MonoBehaviour
{
    public MenuPlayerTextBox textBox;
    private Image playerImage;
    [SerializeField]
    private bool isCatch;       //잡혔는지 판정

    private List<Sprite> spriteList;

    private RectTransform playerTransform;

    private void Awake()
    {
        playerImage = GetComponent<Image>();
        // This must run before the catch check below, because isCatch is read from the dialogInfo
        // this sets.
        textBox.SetDialog();

        spriteList = new List<Sprite>();
        for (int i = 0; i < 2; i++)
        {
            // Frames are loaded from Resources as Sprite/Character/<id>_0 and <id>_1.
            spriteList.Add(Resources.Load<Sprite>("Sprite/Character/" + DataManager.Instance.CurCharacterID + "_" + i));
        }
        playerTransform = GetComponent<RectTransform>();

        if (textBox.dialogInfo.Type == "CATCH")
            isCatch = true;
        else isCatch = false;

        var playerCol = gameObject.AddComponent<CircleCollider2D>();
        // The collider radius is the first frame's half-width in sprite units.
        playerCol.radius = spriteList[0].bounds.extents.x;
    }

    private void Start()
    {
        StartCoroutine("MoveUpdate");
    }

    private bool SetMoveDirection()
    {
        // Integer Random.Range excludes the upper bound, so t is 0 or 1 with equal odds.
        int t = Random.Range(0, 2);            //0 = 오른쪽, 1 = 왼쪽
        if (t == 0)
            return true;
        else
            return false;
    }

    private void OnCatchDino()
    {
    }

    public void OnPlayerClick()
    {
        if(isCatch)
        {
            textBox.SetDialog();
            OnCatchDino();
        }
    }

    IEnumerator MoveUpdate()
    {
        yield return new WaitForSeconds(3.0f);
        bool isToRight = true;
        float time = 0;
        float speedOffset = 1;

        StartCoroutine("AnimationUpdate");

        // Catchable characters move five times faster: 50 instead of 10 anchored units per second.
        if (isCatch)
            speedOffset = 5;

        while(true)
        {
            time += Time.deltaTime;
            if(time > 3.0f)
            {
                time = 0;
                isToRight = SetMoveDirection();
            }

            if (isToRight)
            {
                playerTransform.localScale = new Vector3(1, 1, 1);
                playerTransform.GetComponent<RectTransform>().anchoredPosition += new Vector2(1, 0) * 10 * speedOffset * Time.deltaTime;
            }
            else
            {
                // A negative x scale mirrors the image so the character faces left.
                playerTransform.localScale = new Vector3(-1, 1, 1);
                playerTransform.GetComponent<RectTransform>().anchoredPosition += new Vector2(-1, 0) * 10 * speedOffset * Time.deltaTime;
            }

            // Keeps x between -215 and -50, so the character stays in a fixed strip.
            playerTransform.anchoredPosition = new Vector2(
                Mathf.Clamp(playerTransform.GetComponent<RectTransform>().anchoredPosition.x, -215, -50),
                playerTransform.GetComponent<RectTransform>().anchoredPosition.y
            );
            yield return null;
        }
    }

    IEnumerator AnimationUpdate()
    {
        int nowAni = 0;
        WaitForSeconds waitSec = new WaitForSeconds(0.3f);
        while (true)
        {
            yield return waitSec;

            nowAni++;

            if (nowAni >= spriteList.Count)
                nowAni = 0;

            playerImage.sprite = spriteList[nowAni];
        }
    }
}
