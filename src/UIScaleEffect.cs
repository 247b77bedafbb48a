/*
 * From Start, pulses the object's scale to 1.1 and back to 1, 0.5 s each way, looping forever.
 */
using UnityEngine;
using DG.Tweening;
public class UIScaleEffect : MonoBehaviour
{
    private void Start()
    {
        Sequence sequence = DOTween.Sequence();
        Tween t1 = transform.DOScale(Vector3.one * 1.1f, 0.5f);
        Tween t2 = transform.DOScale(Vector3.one * 1f, 0.5f);
        sequence.Append(t1);
        sequence.Append(t2);
        sequence.SetLoops(-1);
        sequence.Play();
    }
}
