/*
 * Animates a loading label by tweening its text to three dots in an endless loop, playing while
 * enabled and pausing when disabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AsynLoadingView : ViewClass
{

    public Text LoadText;
    public float speed = 0.5f;
    Tweener loadTween;
    void Awake()
    {

        loadTween = LoadText.DOText("...", speed).SetLoops(-1);
        loadTween.Pause();
    }
    void OnEnable()
    {
        loadTween.Play();
    }

    void OnDisable()
    {
        loadTween.Pause();
    }

}
