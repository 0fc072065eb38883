/*
 * Tints a building's sprites with one colour: sliced and plain sprites get it directly, while side
 * pieces and interactive objects get a darker shade. Start applies the tint during play, and
 * OnDrawGizmos repeats it so the editor view shows it too.
 */
using UnityEngine;

public class BuildingController : MonoBehaviour
{
    public Color color;

    public tk2dSlicedSprite[] slicedSprites;

    public tk2dSprite[] sprites;

    public tk2dSlicedSprite[] sideSlicedSprites;

    public tk2dSprite[] interactiveObjects;

    void Start ()
    {
        for (int i = 0; i < slicedSprites.Length; i++)
        {
            slicedSprites[i].color = color;
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = color;
        }

        for (int i = 0; i < sideSlicedSprites.Length; i++)
        {
            // RGB is scaled to 80% and alpha is forced to 1, so (1, 0.5, 0, 0.5) becomes (0.8,
            // 0.4, 0, 1).
            sideSlicedSprites[i].color = new Color(color.r * 0.8f, color.g * 0.8f, color.b * 0.8f, 1F);
        }

        for (int i = 0; i < interactiveObjects.Length; i++)
        {
            interactiveObjects[i].color = new Color(color.r * 0.8f, color.g * 0.8f, color.b * 0.8f, 1F);
        }
    } 

    /// <summary>
    /// Interactive objects are not tinted here, only in Start.
    /// </summary>
    void OnDrawGizmos()
    {
        for (int i = 0; i < slicedSprites.Length; i++)
        {
            slicedSprites[i].color = color;
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = color;
        }

        for (int i = 0; i < sideSlicedSprites.Length; i++)
        {
            sideSlicedSprites[i].color = new Color(color.r * 0.8f, color.g * 0.8f, color.b * 0.8f, 1F);
        }
    }
}
