using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A door, the sunroof or the trunk. A tap opens or closes it, with the door sound, while the car
/// allows tap animations. IsTrigger is true while it is open; CanPlayAnimation is false while it
/// moves.
/// </summary>
public class ModelPoint : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Local rotation added to the closed pose when open.
    /// </summary>
    public Vector3 openEulerAngles = new Vector3(0, 60, 0);
    public float aniTime = 0.5f;
    public bool CanPlayAnimation = true;
    public bool IsTrigger = false;
    private Quaternion closedRotation;

    void Awake()
    {
        closedRotation = transform.localRotation;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        CarBase car = MyCarManager.Instance().CurrentCar;
        if (car != null && car.canCarClickAni && CanPlayAnimation)
        {
            AniMethod();
        }
    }

    public void AniMethod()
    {
        IsTrigger = !IsTrigger;
        if (IsTrigger)
        {
            SoundManager.instance.PlayOpenDoor();
        }
        else
        {
            SoundManager.instance.PlayCloseDoor();
        }
        StartCoroutine(PlayAnimation(IsTrigger ? closedRotation * Quaternion.Euler(openEulerAngles) : closedRotation));
    }

    IEnumerator PlayAnimation(Quaternion target)
    {
        CanPlayAnimation = false;
        Quaternion from = transform.localRotation;
        for (float t = 0; t < aniTime; t += Time.deltaTime)
        {
            transform.localRotation = Quaternion.Lerp(from, target, t / aniTime);
            yield return null;
        }
        transform.localRotation = target;
        CanPlayAnimation = true;
    }
}
