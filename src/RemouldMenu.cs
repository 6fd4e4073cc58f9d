/*
 * Builds the list of modification entries: it reuses or creates children under the container, tags
 * each with the entry type and preview image, fills them with sprites loaded from Resources and
 * shows the container. Window entries use three items, and OffList hides the container and every
 * child.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class RemouldMenu : MonoBehaviour {
    /// <summary>
    /// Filled by RemouldItemButton.Init and emptied by its OnDestroy; OpenSign reads it to mark one
    /// selection.
    /// </summary>
    public static List<RemouldItemButton> list = new List<RemouldItemButton>();
    public GameObject wheelRemouldButton;
    public GameObject windowRemouldButton;
    public Transform remouldList; //容器
    public Image screenShot;

	void Start () {
	
	}
	
    public void WheelOnClick(GameObject go) {
    }

    private void WindowOnClick(GameObject go) {
        InitListChild(3, ERemouldType.Window);
        Texture2D[] windowTextures = Resources.LoadAll<Texture2D>("Remould/Window");
        InitListImg(windowTextures);
        remouldList.gameObject.SetActive(true);
    }

    private void InitListChild(int childNum, ERemouldType type) {
        int existingCount = remouldList.childCount;
        // Example: with 5 children and childNum 3, children 0-2 show and 3-4 hide, yet all five
        // are retyped; with 3 children and childNum 5, the three are reused and new objects named
        // "3" and "4" are added.
        if (childNum <= existingCount) {
            for (int i = 0; i < existingCount; i++) {
                remouldList.GetChild(i).gameObject.SetActive(i < childNum);
                RemouldItemButton itemRemoulder = remouldList.GetChild(i).GetComponent<RemouldItemButton>();
                itemRemoulder.type = type;
                itemRemoulder.screenShotImage = screenShot;
            }
        } else if (childNum > existingCount) {
            for (int i = 0; i < childNum; i++) {
                if (i < existingCount) {
                    remouldList.GetChild(i).gameObject.SetActive(true);
                    RemouldItemButton itemRemoulder = remouldList.GetChild(i).GetComponent<RemouldItemButton>();
                    itemRemoulder.type = type;
                    itemRemoulder.screenShotImage = screenShot;
                } else {
                    GameObject go = new GameObject(i.ToString());
                    // Passing false keeps the new object's local values rather than preserving its
                    // world position under the container.
                    go.transform.SetParent(remouldList, false);
                    go.AddComponent<Image>();
                    RemouldItemButton itemRemoulder = go.AddComponent<RemouldItemButton>();
                    itemRemoulder.type = type;
                    itemRemoulder.screenShotImage = screenShot;
                }
            }
        }
    }

    private void InitListImg(Texture2D[] textures) {
        for (int i = 0; i < textures.Length; i++) {
            Image tempImage = remouldList.GetChild(i).GetComponent<Image>();
            // Each sprite covers the whole texture with a centred pivot, and texture i goes to
            // child i, so the container needs at least as many children as textures.
            tempImage.sprite = Sprite.Create(textures[i], new Rect(0, 0, textures[i].width, textures[i].height), new Vector2(0.5f, 0.5f));
        }
    }

    private void OffList() {
        remouldList.gameObject.SetActive(false);
        for (int i = 0; i < remouldList.childCount; i++) {
            remouldList.GetChild(i).gameObject.SetActive(false);
        }
    }
}
