using UnityEngine;

/// <summary>
/// Holds the voice clip sets for one player. Each array must be non-empty before a sound of that
/// kind is played.
/// </summary>
[System.Serializable]
public class BackupPlayerVocals
{
    public AudioClip[] jump;
    public AudioClip[] fall;

    public AudioClip[] stableToExtreme;
    public AudioClip[] extremeToStable;
    public AudioClip[] extremeToExtreme;

}

public class BackupSpawnFruits : MonoBehaviour
{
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

    private void Start()
    {
        // Without the Game1Controller object, or its component, gameController stays null.
        gameController = (Game1Controller) GameObject.Find("Game1Controller")?.GetComponent("Game1Controller");
        SpawnFruitHalves();
    }

    private void Update()
    {
    }

    private void SpawnFruitHalves()
    {
        // Picks one fruit at random.
        var fruitSprite = fruitSprites[Random.Range(0, fruitSprites.Length)];
        // Mask sprites are taken in pairs, left at an even index and right at the next one. With 6
        // masks the choice is 0, 2 or 4. A single leftover mask is never picked.
        var maskChoice = Random.Range(0, maskSprites.Length / 2) * 2;
        var spriteLeft = maskSprites[maskChoice];
        var spriteRight = maskSprites[maskChoice + 1];

        Fruit leftHalf;
        Fruit rightHalf;

        //The way we need to generate the fruit is a bit screwy, since we want to make sure the rotations align between the players.
        //To do so, we need to first create a fruit and configure the mask and bits of it,
        //for them to then create the corresponding left or right side...
        //So we create it twice, delete the first one, reset the configurations, and then remove the extra one.
        leftHalf = Instantiate(prefabToSpawn);
        leftHalf.transform.position = new Vector2(fruitX, fruitY);
        leftHalf.GetComponent<SpriteRenderer>().sprite = fruitSprite;

        // This is the right edge of the screen at mid height, in world units.
        Vector3 rightSide = Camera.main.ViewportToWorldPoint(new Vector3(1, 0.5f));

        // The right half stands two units in from the right edge.
        Vector3 rightPosition = new Vector3(rightSide.x - 2f, leftHalf.transform.position.y);

        // The right half is cloned from the configured fruit so both halves share sprite and
        // rotation.
        rightHalf = Instantiate(leftHalf, rightPosition, Quaternion.identity);
        Destroy(leftHalf.gameObject);
        
        // The left half is a mirror in x of the right half's position, so both start the same
        // distance from x = 0.
        leftHalf = Instantiate(rightHalf, new Vector3(-rightHalf.transform.position.x, rightHalf.transform.position.y), Quaternion.identity); 

        // Masks are set before the colliders are rebuilt, because RefreshCollider shapes the
        // collider from the mask.
        leftHalf.SetMaskSprite(spriteLeft);
        leftHalf.RefreshCollider();

        rightHalf.SetMaskSprite(spriteRight);
        rightHalf.RefreshCollider();

        PlayerCustomisationBehaviour leftHalfCustomisationBehaviour = leftHalf.gameObject.GetComponent<PlayerCustomisationBehaviour>();
        // The left player uses A/D/W and the right player uses the arrow keys.
        leftHalfCustomisationBehaviour.SetControls(KeyCode.A,KeyCode.D,KeyCode.W);
        leftHalfCustomisationBehaviour.SetVocals(playerVocals[UnityEngine.Random.Range(0, playerVocals.Length)]);

        PlayerCustomisationBehaviour rightHalfCustomisationBehaviour = rightHalf.gameObject.GetComponent<PlayerCustomisationBehaviour>();
        rightHalfCustomisationBehaviour.SetControls(KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow);
        rightHalfCustomisationBehaviour.SetVocals(playerVocals[UnityEngine.Random.Range(0, playerVocals.Length)]);

        leftHalf.GetComponent<PrototypeMesh>().facingLeft = false;
        rightHalf.GetComponent<PrototypeMesh>().facingLeft = true;

        // Without a controller the halves still spawn, but no win or loss is tracked.
        if (gameController)
        {
            gameController.SetPlayer(leftHalf.gameObject, "left");
            gameController.SetPlayer(rightHalf.gameObject , "right");
        }
    }
}
