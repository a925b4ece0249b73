using UnityEngine;

public class Background : MonoBehaviour
{
    public GameObject backgroundSprite;

    // Start is called before the first frame update
    void Start()
    {
        Camera cam = this.GetComponent < Camera> ();

        Vector2 screenSpace;
        Vector2 spriteSpace;
        do
        {
            //To scale a sprite to the screen we first convert the width+height of the screen into a world units
            screenSpace = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, transform.position.z));
            //Then we compare this to the width and height of our sprite, also in world units.
            var bounds = backgroundSprite.GetComponent<SpriteRenderer>().bounds.extents;
            spriteSpace = new Vector2(bounds.x, bounds.y);
            //Zoom the sprite a bit more to ensure that all screen area is covered
            backgroundSprite.transform.localScale = backgroundSprite.transform.localScale * 1.1f;
        } while (spriteSpace.x < screenSpace.x || spriteSpace.y < screenSpace.y);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
