/*
 * Starts the sprite fully opaque and lowers its alpha over firstDuration seconds. FadeIn lowers
 * alpha and FadeOut raises it, and GetState returns true until a FadeIn completes and again after
 * a FadeOut completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlackScreen : MonoBehaviour
{
    private SpriteRenderer spriteRdr;
    public float firstDuration = 1.0f;

    private bool isBlack = true;

    // Use this for initialization
    void Start()
    {
        this.spriteRdr = this.transform.GetComponent<SpriteRenderer>();
        this.spriteRdr.color = new Color(1, 1, 1, 1);
        StartCoroutine(FadeIn(firstDuration));
    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator FadeIn(float duration)
    {
        // Each frame removes deltaTime/duration from alpha. For example, duration 2 at 60 fps
        // takes about 120 frames to go below zero.
        while (spriteRdr.color.a >= 0)
        {
            spriteRdr.color -= new Color(1, 1, 1, Time.deltaTime / duration);
            yield return null;
        }

        this.isBlack = false;
    }

    public IEnumerator FadeOut(float duration)
    {
        while (spriteRdr.color.a <= 1)
        {
            spriteRdr.color += new Color(1, 1, 1, Time.deltaTime / duration);
            yield return null;
        }

        this.isBlack = true;
    }

    public bool GetState()
    {
        return this.isBlack;
    }
}
