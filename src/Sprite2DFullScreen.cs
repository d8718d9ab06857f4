/*
 * Keeps a Sprite2D, a SpriteTextureMap2D, or both on the same object sized to the whole screen in
 * world units. Start and every Update recompute that size and call setSize only when it differs,
 * so changes in screen size are followed.
 */
using UnityEngine;

public class Sprite2DFullScreen : ObjBase
{
    Sprite2D spr2D;
    SpriteTextureMap2D sprTex;
    
    // Use this for initialization
    void Start()
    {
        spr2D = GetComponent<Sprite2D>();
        sprTex = GetComponent<SpriteTextureMap2D>();

        if (spr2D != null)
        {
            resize2D(spr2D);
        }

        if (sprTex != null)
        {
            resizeTex(sprTex);
        }
    }

    void resize2D(Sprite2D spr)
    {
        Vector2 size = getFullSize();

        if (size != spr.Size)
        {
            spr.setSize(size);

        }
    }

    void resizeTex(SpriteTextureMap2D spr)
    {
        Vector2 size = getFullSize();
        if (size != spr.getSize())
        {
            spr.setSize(size);
        }
    }

    private Vector2 getFullSize()
    {
        // The top-right screen corner is converted to world space, and its world x and y are used
        // directly as the width and height.
        Vector3 world = TouchObject.screenToWorld3(new Vector3(Screen.width, Screen.height, 0));
        return new Vector2(world.x, world.y);
    }

    // Update is called once per frame
    void Update()
    {
        if (spr2D != null)
        {
            resize2D(spr2D);
        }

        if (sprTex != null)
        {
            resizeTex(sprTex);
        }

    }
}
