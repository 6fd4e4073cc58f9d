/*
 * Fades a UI graphic's alpha along alphaCurve by the time since it started, keeping its colour;
 * without an assigned graphic it uses the Image on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
public class AniamtionManager : MonoBehaviour
{
    public	AnimationCurve	alphaCurve;
    public	Graphic	graphic;
    float alphaTime;
    void Start()
    {
        if (this.graphic == null)
            this.graphic = this.GetComponent<Image>();
    }

    void Update()
    {
        // The time keeps growing, so the curve's wrap mode decides the alpha after its last key.
        alphaTime += Time.deltaTime;
        graphic.color	=	new	Color(graphic.color.r,	graphic.color.g,	graphic.color.b,	this.alphaCurve.Evaluate(alphaTime));
    }
}
