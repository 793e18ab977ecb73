using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class MiniGameRotateClick : MiniGameNodeClick
{
    public int StartDelay;
    public int Duration;
    public float RotateValue;
    public Ease RotateStyle;
    public override async Task NodeClick(GameObject clickedGO)
    {

        // Delays are in milliseconds and are converted to seconds for DOTween.
        await Task.Delay(StartDelay);
        // The target adds RotateValue to the current local Z angle, so repeated clicks keep
        // turning further.
        clickedGO.transform.DOLocalRotate(new Vector3(clickedGO.transform.localEulerAngles.x,
            clickedGO.transform.localEulerAngles.y,
            clickedGO.transform.localEulerAngles.z + RotateValue),
            Duration / 1000.0f)
            .SetEase(RotateStyle);
        await Task.Delay(Duration);
    }
}
