/*
 * Spawns the two players at start. One random fruit sprite is placed as two halves mirrored about
 * x 0 near the screen edges. Each half gets one of a pair of mask sprites, its own keys, vocals
 * and facing, and is registered with the game controller if one exists.
 */
using UnityEngine;

public class SpawnFruits : MonoBehaviour
{
    // Game Objects
    [SerializeField]
    private Fruit prefabToSpawn;



    [SerializeField]
    private float fruitX;

    [SerializeField]
    private float fruitY;

    [SerializeField]
    private Sprite[] fruitSprites;

    [SerializeField]
    private Sprite[] maskSprites;

    [SerializeField]
    private PlayerVocals[] playerVocals;

    private Game1Controller gameController;

    // Use this for initialization
    void Start()
    {
        // Find Game Controller
        gameController = GameObject.Find("Game1Controller")?.GetComponent("Game1Controller") as Game1Controller;
        SpawnFruitHalves();

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SpawnFruitHalves()
    {
        var sprite = fruitSprites[Random.Range(0, fruitSprites.Length)];

        // An even index picks a consecutive pair of masks; with 5 sprites it is 0 or 2, so the
        // fifth is never used, and at least two are needed.
        var maskIndex = Random.Range(0, maskSprites.Length / 2) * 2;

        Sprite maskSprite = maskSprites[maskIndex];
        Sprite maskSprite2 = maskSprites[maskIndex + 1];

        // Instantiate the object
        Fruit leftHalf = Instantiate(prefabToSpawn);
        leftHalf.transform.position = new Vector2(fruitX, fruitY);
        leftHalf.GetComponent<SpriteRenderer>().sprite = sprite;

        // If the right viewport edge is at world x 8, the right half goes to x 6 and the left half
        // to x -6.
        var xPos = Camera.main.ViewportToWorldPoint(new Vector3(1, 0.5f)).x;

        Vector2 newPos = new Vector2(xPos - 2, leftHalf.transform.position.y);

        Fruit rightHalf = Instantiate(leftHalf, newPos, Quaternion.identity);

        // The first instance only carries the chosen sprite into the clone and is destroyed after
        // cloning.
        Destroy(leftHalf.gameObject);

        leftHalf = Instantiate(rightHalf, new Vector2(-rightHalf.transform.position.x, rightHalf.transform.position.y), Quaternion.identity);

        leftHalf.SetMaskSprite(maskSprite);
        leftHalf.RefreshCollider();

        rightHalf.SetMaskSprite(maskSprite2);
        rightHalf.RefreshCollider();

        // Left half: A, D, W and vocals index 1; right half: arrow keys and vocals index 0, so
        // playerVocals needs two entries.
        var playerCustomisation = leftHalf.gameObject.GetComponent<PlayerCustomisationBehaviour>();
        playerCustomisation.SetControls(KeyCode.A, KeyCode.D, KeyCode.W);
        playerCustomisation.SetVocals(playerVocals[1]);

        var playerCustomisation2 = rightHalf.gameObject.GetComponent<PlayerCustomisationBehaviour>();
        playerCustomisation2.SetControls(KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow);
        playerCustomisation2.SetVocals(playerVocals[0]);

        //Game object rotating
        leftHalf.GetComponent<PrototypeMesh>().facingLeft = false;
        rightHalf.GetComponent<PrototypeMesh>().facingLeft = true;

        if (gameController)
        {
            gameController.SetPlayer(leftHalf.gameObject, "left");
            gameController.SetPlayer(rightHalf.gameObject, "right");

        }
    }
}
