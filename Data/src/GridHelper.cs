/*
 * Fades a renderer's grid material in and out by driving its _Alpha shader property. Show and Hide
 * each stop any running fade before starting a new one. A fade starts from the current alpha, so
 * interrupting one carries on from where it was.
 */
using UnityEngine;
using System.Collections;

public class GridHelper : MonoBehaviour
{
    public Renderer Target;
    private float switchTime = 0.3f;

    private Material mat;    private int alphaId;

    private Coroutine currentCoroutine;

    void Awake()
    {
        // Reading Renderer.material gives this renderer its own material copy, so alpha changes
        // don't affect other objects sharing the original.
        mat = Target.material;
        mat.renderQueue = 1200;
        alphaId = Shader.PropertyToID("_Alpha");
        mat.SetFloat(alphaId, 0);
    }

    void OnEnable()
    {
        Hide(true); 
    }

    public void Show()
    {
        if(currentCoroutine != null)
            StopCoroutine(currentCoroutine);

        Target.enabled = true;
        currentCoroutine = StartCoroutine(ShowCoroutine());
    }

    void OnDisable()
    {
        Hide(true);
    }

    public void Hide(bool force=false)
    {
        if (currentCoroutine != null)
            StopCoroutine(currentCoroutine);
        if (force)
        {
            mat.SetFloat(alphaId, 0);
            currentCoroutine = null;
            Target.enabled = false;
            return;
        }

        currentCoroutine = StartCoroutine(HideCoroutine());
    }

    IEnumerator ShowCoroutine()
    {
        yield return null;

        float currentAlpha = mat.GetFloat(alphaId);
        while (currentAlpha < 1)
        {
            // A full 0-to-1 fade takes switchTime seconds: at 60 frames per second each frame adds
            // about 0.056, so it takes roughly 18 frames.
            currentAlpha += Time.deltaTime / switchTime;
            mat.SetFloat(alphaId, currentAlpha);
            yield return null;
        }
        mat.SetFloat(alphaId, 1);
    }

    IEnumerator HideCoroutine()
    {
        yield return null;
        float currentAlpha = mat.GetFloat(alphaId);
        while (currentAlpha > 0)
        {
            currentAlpha -= Time.deltaTime / switchTime;
            mat.SetFloat(alphaId, currentAlpha);
            yield return null;
        }
        mat.SetFloat(alphaId, 0);
        // The renderer goes off at the end of the fade, and a Show started before then turns it
        // back on.
        Target.enabled = false;

    }


}
