using UnityEngine;
using DG.Tweening;
/// <summary>
/// Pulses the scale from 1 to 1.1 and back, one second per cycle.
/// </summary>
public class UIScaleEffect : MonoBehaviour
{
    private void Start()
    {
        Sequence equ = null;
      equ=  DOTween.Sequence();
        Tween t1 = transform.DOScale(Vector3.one * 1.1f, 0.5f);
        Tween t2 = transform.DOScale(Vector3.one * 1f, 0.5f);
        equ.Append(t1);
        equ.Append(t2);
        // Minus one loops forever.
        equ.SetLoops(-1);
        equ.Play();
    }
}
