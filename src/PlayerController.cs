using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pet on top of the planet. Holding the left or right half of the screen turns the world
/// around the planet at the pet's speed; a falling meteor that touches the pet ends the run unless
/// the shield takes the hit.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public GameManager gameMgr;
    public Transform backgroundTransform;
    public SphereCollider earthCollider;
    public GameObject shieldObject;

    public CharacterInfo characterInfo;
    public int controlOffset = 0;
    public bool dash = false;
    public Vector3 oldScale;
    // What one coin pays.
    public int getCoin = 1;

    private bool isShieldOn = false;
    public bool IsShieldOn
    {
        get { return isShieldOn; }
        set { isShieldOn = value; }
    }

    private Transform playerTransform;
    private SpriteRenderer spriteRenderer;
    private List<Sprite> spriteList;
    private float aniTime = 0f;
    private int nowAni = 0;

    private void Awake()
    {
        playerTransform = GetComponent<Transform>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        characterInfo = Util.GetCharacterInfo(DataManager.Instance.CurCharacterID);

        spriteList = new List<Sprite>();
        for (int i = 0; i < 2; i++)
        {
            spriteList.Add(Resources.Load<Sprite>("Sprite/Character/" + characterInfo.ID + "_" + i));
        }
        spriteRenderer.sprite = spriteList[0];
        oldScale = playerTransform.localScale;
    }

    private void Update()
    {
        // oldScale keeps the last scale seen while the game runs, for the frozen-time checks.
        if (Util.userTimeScale != 0)
        {
            oldScale = playerTransform.localScale;
        }

        if (Input.GetMouseButton(0))
        {
            controlOffset = Input.mousePosition.x < Screen.width * 0.5f ? -1 : 1;
        }
        else
        {
            controlOffset = 0;
        }
        dash = controlOffset != 0 && Util.userTimeScale != 0;

        // Moving right turns the world the same way a white meteor's slide to the right does.
        backgroundTransform.Rotate(0, 0, controlOffset * characterInfo.Speed * Time.deltaTime * Util.userTimeScale);

        Vector3 earthPos = earthCollider.GetComponent<Transform>().position;
        playerTransform.position = new Vector3(earthPos.x, earthPos.y + earthCollider.radius + spriteRenderer.bounds.extents.y, playerTransform.position.z);

        aniTime += Time.deltaTime * Util.userTimeScale;
        if (aniTime >= 0.2f)
        {
            aniTime = 0f;
            nowAni = (nowAni + 1) % spriteList.Count;
            spriteRenderer.sprite = spriteList[nowAni];
        }
    }

    private void OnTriggerEnter(Collider _trig)
    {
        // A red meteor is deadly only through its blast, which RedMeteorObject handles.
        if (_trig.CompareTag("Meteor") && _trig.GetComponent<RedMeteorObject>() == null)
        {
            if (gameMgr.IsGameOver)
                return;

            if (IsShieldOn)
            {
                // The shield is spent on this hit; the meteor that hit it is gone with it.
                IsShieldOn = false;
                shieldObject.SetActive(true);
                _trig.GetComponent<MeteorObject>().Deactivate();
            }
            else
            {
                gameMgr.IsGameOver = true;
            }
        }
        else if (_trig.GetComponent<FlowerObject>() != null)
        {
            _trig.GetComponent<FlowerObject>().OnCollideWithPlayer();
        }
    }
}
