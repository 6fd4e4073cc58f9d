/*
 * Singleton holder of the textures and materials a car scene uses; CarBase fills the interior
 * textures and sets backMat's texture through Instance. One second after Start it tweens its own
 * object to the position of the main camera's CamFront child. It also shows MainCanvas and turns
 * the back-to-app button flat again after BackToApp tilted it.
 */
using UnityEngine;

public class AllResources : MonoBehaviour
{
    public static AllResources Instance;

    public GameObject imgCanvas;

    public Texture2D main_Texture;
    public Texture2D second_Texture;
    public Texture2D back_Texture;
    public Texture2D[] point;

    public Material carBody;
    public Material[] material;

    public Material cartop;
    public Material[] cartops;

    public Material frontMat;
    public Material backMat;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        Invoke("ObjPosition", 1f);
    }

    void Update()
    {

    }

    void ObjPosition()
    {
        iTween.MoveTo(
              gameObject,
              iTween.Hash(
                  "position", Camera.main.transform.Find("CamFront").position
                  )
              );

        GameObject go = GameObject.Find("MainCanvas");
        go.GetComponent<Canvas>().enabled = true;

        // Resets the rotation that BackToApp.BackMethod set to 90 degrees about X.
        go = GameObject.Find("Canvas_SDK/ButtonBacktoapp");
        go.transform.localEulerAngles = new Vector3(0, 0, 0);
    }
}
