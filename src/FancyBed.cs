/*
 * Animates a bed sprite's hop and shows its hit points, the selected pet's photo and a no-smoking
 * sign. Jump starts a hop by setting an upward speed. Update then moves the bed each frame and
 * reduces that speed by gravity until the bed drops below its starting height, where it snaps back
 * and the hop ends.
 */
using UnityEngine;

public class FancyBed : MonoBehaviour
{
    public tk2dSprite mySprite;
    public tk2dTextMesh myHPText;

    public bool jumping;
    public float gravity;
    public float jumpSpeed;
    public float startingHeight;
    public float currentSpeed;

    private GameObject myNoSmokingSign;
    private GameManager gameManager;

    public GameObject petGroup;
    public tk2dSprite[] petSprites;

    void Start()
    {
        if (!gameManager)
        {
            var gameManagerObj = GameObject.Find("_Managers/GameManager");
            gameManager = gameManagerObj.GetComponent<GameManager>();
        }

        jumping = false;
        startingHeight = transform.position.y;
        currentSpeed = 0;
        gravity = 4f;
        jumpSpeed = 1.2f;

        // Makes the HP label's grandparent a root object, so the label no longer inherits any
        // parent's movement.
        myHPText.transform.parent.parent = null;

        // set pet photo
        for (int i = 0; i < petSprites.Length; i++)
        {
            // Pets are numbered from one. With selectedPet 2, only petSprites[1] shows, and a
            // value of 0 hides them all.
            petSprites[i].gameObject.SetActive(i + 1 == (int)GlobalData.selectedPet);
        }
    }

    void Update()
    {
        if (jumping)
        {
            transform.Translate(0f, currentSpeed * Time2.deltaTime, 0f);

            // The first frame moves the bed up, so this test only passes on the way down.
            if (transform.position.y < startingHeight)
            {
                var newPosition = transform.position;
                newPosition.y = startingHeight;
                transform.position = newPosition;

                jumping = false;
            }
            else
            {
                // With jumpSpeed 1.2 and gravity 4, speed reaches zero after 0.3 s, at a peak 0.18
                // units up.
                currentSpeed = currentSpeed - gravity * Time2.deltaTime;
            }
        }
    }

    public void Jump()
    {
        // Calls made mid-hop are ignored, so they cannot reset the speed.
        if (jumping)
        {
            return;
        }
        jumping = true;
        currentSpeed = jumpSpeed;
    }

    public void SetHealth(int newBedHP)
    {
        myHPText.text = "" + newBedHP;
        myHPText.Commit();
    }

    private void ShowNoSmoking()
    {
        if (myNoSmokingSign)
        {
            Destroy(myNoSmokingSign);
        }
        // Any earlier sign is destroyed first, so only one stays attached to the sprite.
        myNoSmokingSign = (GameObject)Instantiate(gameManager.noSmokingPrefab);
        myNoSmokingSign.transform.parent = mySprite.transform;
        myNoSmokingSign.transform.localPosition = Vector3.zero;
        myNoSmokingSign.transform.Translate(0, 0, -.1f);
        myNoSmokingSign.transform.localScale = new Vector3(2, 2, 2);
    }
}
