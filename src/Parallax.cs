/*
 * Scrolls one background band of repeating tiles at a fraction of the camera's x movement,
 * choosing sprites by the current biome. Start picks the sprite names, registers each child
 * renderer with its base x, and takes the tile width and start position from the child whose name
 * contains (0). Each Update repositions every tile from its base x. When the camera's relative
 * position passes one tile width beyond startpos, the trailing tile's base jumps to the far end
 * and gets a newly chosen sprite, so a fixed set of tiles covers an endless strip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Parallax : MonoBehaviour
{
    private float length;
    private float startpos;
    public GameObject cam;
    public float parallaxEffect;
    public string bgName;
    private bool notFlipable = false;
    Sprite _bgSprite1, _bgSprite2;
    /// <summary>
    /// Stores each renderer's base x before the parallax offset; recycling a tile changes only this
    /// value.
    /// </summary>
    private Dictionary<SpriteRenderer, float> _renderers = new Dictionary<SpriteRenderer, float>();
    float _stableY;
    float _stableZ;
    int _bgCount = 5;

    private void Start()
    {
        _stableY = transform.position.y;
        _stableZ = transform.position.z;
        MainManager.Biome biome = MainManager.Instance.GetBiome();
        // In the Marketplace the close band is switched off and skips all setup, so its Update
        // never runs.
        if (biome == MainManager.Biome.Marketplace && bgName == "bg_close")
        {
            gameObject.SetActive(false);
            return;
        }
        if (biome == MainManager.Biome.Marketplace && bgName == "bg_near")
        {
            notFlipable = true;
        }
        if (biome == MainManager.Biome.MountainPass)
        {
            if (bgName == "bg_far")
            {
                notFlipable = true;
            }
            bgName += "_mountain_pass";
        }
        if (biome == MainManager.Biome.Cave)
        {
            bgName = bgName + "_cave";
        }
        if (biome == MainManager.Biome.Glacier)
        {
            notFlipable = true;
            bgName = bgName + "_glacier";
        }
        _bgSprite1 = Resources.Load<Sprite>("Sprites/" + bgName);
        // If there is no _2 sprite, _bgSprite2 stays null and UpdateRenderer always uses the first
        // sprite.
        _bgSprite2 = Resources.Load<Sprite>("Sprites/" + bgName + "_2");
        SpriteRenderer[] spriteRendererList = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spriteRenderer in spriteRendererList)
        {
            if (spriteRenderer.name.Contains("foreground"))
            {
                if (biome == MainManager.Biome.Glacier || biome == MainManager.Biome.MountainPass)
                {
                    spriteRenderer.enabled = false;
                }
                // This checks this object's own name, not the child's: when the object's name
                // contains tile, its foreground children are left out of scrolling.
                if (name.Contains("tile"))
                {
                    continue;
                }
            }
            UpdateRenderer(spriteRenderer);
            _renderers.Add(spriteRenderer, spriteRenderer.transform.position.x);
            if (spriteRenderer.transform.name.Contains("(0)"))
            {
                length = spriteRenderer.bounds.size.x;
                startpos = spriteRenderer.transform.position.x;
            }
            
        }
    }
    private void Update()
    {
        // Worked example: with parallaxEffect 0.5, tile width 4 and startpos 0, camera x 10 gives
        // relPos 5 and dist 5. Since 5 is more than 4, startpos becomes 4 and the leftmost tile's
        // base moves 20 to the right.
        float relPos = cam.transform.position.x * (1.0f - parallaxEffect);
        float dist = cam.transform.position.x * parallaxEffect;

        int direction = 0;
        // At most one tile width is recycled per frame.
        if (relPos > startpos + length)
        {
            startpos += length;
            direction = 1;
        }
        else if (relPos < startpos - length)
        {
            startpos -= length;
            direction = -1;
        }
        List<SpriteRenderer> sr_l = new List<SpriteRenderer>(_renderers.Keys);
        SpriteRenderer sr_w = null; // Sprite renderer with the smallest or largest x position depending on scroll direction
        float w = 0;
        int i = 0;
        foreach (SpriteRenderer sr in sr_l)
        {
            sr.transform.position = new Vector3(_renderers[sr] + dist, _stableY, _stableZ);

            // Find out which sprite is the left most, rightmost
            if (direction != 0)
            {
                if (i == 0)
                {
                    w = sr.transform.position.x;
                    sr_w = sr;
                }
                else if (direction > 0)
                {
                    if (sr.transform.position.x < w)
                    {
                        w = sr.transform.position.x;
                        sr_w = sr;
                    }
                }
                else
                {
                    if (sr.transform.position.x > w)
                    {
                        w = sr.transform.position.x;
                        sr_w = sr;
                    }
                }
                i += 1;
            }
            
        }

        if (direction > 0)
        {
            // Moving by _bgCount widths keeps the strip without gaps only when the band has five
            // tiles spaced one width apart.
            _renderers[sr_w] += _bgCount * length;
            UpdateRenderer(sr_w);
            return;
        }

        if (direction < 0)
        {
            _renderers[sr_w] -= _bgCount * length;
            UpdateRenderer(sr_w);
        }
    }

    private void UpdateRenderer(SpriteRenderer spriteRenderer)
    {
        if (_bgSprite2 == null)
        {
            spriteRenderer.sprite = _bgSprite1;
            return;
        }

        // Sprite choice and flip are each an even coin toss; bands marked not flippable always
        // reset flipX to false.
        float scenery = Random.Range(0f, 1f);
        if (scenery < 0.5f)
        {
            spriteRenderer.sprite = _bgSprite1;
        } 
        else
        {
            spriteRenderer.sprite = _bgSprite2;
        }

        if (notFlipable == false && Random.Range(0f, 1f) < 0.5f)
        {
            spriteRenderer.flipX = true;
        }
        else
        {
            spriteRenderer.flipX = false;
        }
    }
    
}
