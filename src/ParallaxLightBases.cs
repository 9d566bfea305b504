/*
 * Moves a row of child LightBase objects using the same parallax scheme as the background bands,
 * with a fixed width of 3.84 and a start of 0. Each frame, every light base is placed at its
 * stored base x plus the camera-scaled offset. When the camera crosses a width boundary, the
 * trailing light base is shifted five widths ahead. UpdateLightBase has an empty body, so a
 * recycled light base changes only its position.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxLightBases : MonoBehaviour
{
    private float length;
    private float startpos;
    public GameObject cam;
    public float parallaxEffect;
    Sprite _bgSprite1, _bgSprite2;
    private Dictionary<LightBase, float> _lightBases = new Dictionary<LightBase, float>();
    float _stableY;
    float _stableZ;
    int _bgCount = 5;

    private void Start()
    {
        _stableY = transform.position.y;
        _stableZ = transform.position.z;
        LightBase[] lightBaseList = GetComponentsInChildren<LightBase>();
        foreach (LightBase lightBase in lightBaseList)
        {
            _lightBases.Add(lightBase, lightBase.transform.position.x);
        }
        // With this fixed width, each recycle moves a light base by 5 × 3.84 = 19.2 units, so the
        // row stays continuous only with five bases set 3.84 apart.
        length = 3.84f;
        startpos = 0f;
    }

    private void Update()
    {
        float relPos = cam.transform.position.x * (1.0f - parallaxEffect);
        float dist = cam.transform.position.x * parallaxEffect;

        int direction = 0;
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
        List<LightBase> lb_l = new List<LightBase>(_lightBases.Keys);
        LightBase lb_w = null; // Light base with the smallest or largest x position depending on scroll direction
        float w = 0;
        int i = 0;
        foreach (LightBase lb in lb_l)
        {
            lb.transform.position = new Vector3(_lightBases[lb] + dist, _stableY, _stableZ);

            // Find out which light base is the left most, rightmost
            if (direction != 0)
            {
                // The first light base seeds the search. After that, the one with the smallest x
                // (scrolling right) or the largest x (scrolling left) becomes the one to recycle.
                if (i == 0)
                {
                    w = lb.transform.position.x;
                    lb_w = lb;
                }
                else if (direction > 0)
                {
                    if (lb.transform.position.x < w)
                    {
                        w = lb.transform.position.x;
                        lb_w = lb;
                    }
                }
                else
                {
                    if (lb.transform.position.x > w)
                    {
                        w = lb.transform.position.x;
                        lb_w = lb;
                    }
                }
                i += 1;
            }
        }

        if (direction > 0)
        {
            _lightBases[lb_w] += _bgCount * length;
            UpdateLightBase(lb_w);
            return;
        }

        if (direction < 0)
        {
            _lightBases[lb_w] -= _bgCount * length;
            UpdateLightBase(lb_w);
        }
    }

    private void UpdateLightBase(LightBase lightBase)
    {
    }
}
