/*
 * Shows or hides UI objects; one helper switches tagged direct children of tagged objects, the
 * other moves a transform's z and toggles its object.
 */
using UnityEngine;

public class GameObjectActive
{
    public static void SetChildActive(string strTag, bool bActive)
    {
        // Only active tagged objects are found, so an inactive tagged child is reached through its
        // active tagged parent.
        GameObject[] goUI = GameObject.FindGameObjectsWithTag(strTag);

        foreach (GameObject go in goUI)
        {
            Transform tfChild;
            // Only direct children are checked; deeper descendants are left unchanged.
            for (int c = 0; c < go.gameObject.transform.GetChildCount(); c++)
            {
                tfChild = go.gameObject.transform.GetChild(c);
                if (tfChild.gameObject.tag == strTag)
                {
                    tfChild.gameObject.SetActive(bActive);
                }
            }
        }
    }

    public static void SetGUIActive(Transform tfUI, bool bActive)
    {
        if (bActive)
        {
            // Shown objects sit at z 0 and hidden ones at z -100, with x and y kept.
            tfUI.position = new Vector3(tfUI.position.x, tfUI.position.y, 0.0f);
            tfUI.gameObject.SetActive(true);
        }
        else
        {
            tfUI.position = new Vector3(tfUI.position.x, tfUI.position.y, -100.0f);
            tfUI.gameObject.SetActive(false);
        }
    }
}
