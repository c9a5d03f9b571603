/*
 * Floats a sprite upward while fading it, then deactivates it after lifeSpan seconds; OnEnable
 * restores full opacity so a reactivated object starts visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectableStuff : MonoBehaviour
{
    SpriteRenderer sr;
    public float moveSpeed = 3;
    public float lifeSpan = 0.5f;
    public float fadeSpeed = 1.5f;

    private void OnEnable()
    {
        if(!sr) //checking for null
        {
            sr = GetComponent<SpriteRenderer>();
        }
        sr.color = new Color(1, 1, 1, 1);
    }


    public void TouchObject()
    {
        StartCoroutine(RiseAndDie());
    }

    IEnumerator RiseAndDie() // set up new transform then let it die after a set time
    {
        float nextDieTime = lifeSpan;
        float t = 0;
        while (nextDieTime > 0)
        {
            nextDieTime -= Time.deltaTime;
            // t grows by fadeSpeed per second; with the defaults it reaches about 0.75 at 0.5 s,
            // so the sprite is deactivated at roughly 25% alpha.
            t += fadeSpeed * Time.deltaTime;
            transform.position += Vector3.up * moveSpeed * Time.deltaTime;

            sr.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, t));
            yield return null;
        }
        Die();
    }
    void Die()
    {
        gameObject.SetActive(false);
    }
}
