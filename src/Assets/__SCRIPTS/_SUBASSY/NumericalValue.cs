/*
 * Displays a pooled numeric text popup: ShowUI sets the label text and its local position, and
 * ResetUI rewinds the alpha, position and scale tweens before returning the object to the map
 * pool.
 */
using UnityEngine;

public class NumericalValue : MonoBehaviour
{
    public UILabel _Label;
    private Transform _trans;
    public TweenAlpha _tweenAlpha;
    public TweenPosition _tweenPosition;
    public TweenScale _tweenScale;

    void Start()
    {
        _trans = gameObject.transform;
    }

    void Update()
    {
    }

    public void ShowUI(Vector3 kpos, string text)
    {
        _Label.text = text;
        _trans.transform.localPosition = kpos;
    }

    public void ResetUI()
    {
        _tweenAlpha.ResetToBeginning();
        _tweenPosition.ResetToBeginning();
        _tweenScale.ResetToBeginning();
        MapPoolManager.instance.Remove(gameObject, gameObject.name);
    }
}
