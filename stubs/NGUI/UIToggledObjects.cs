// Stand-in of the NGUI widget kit: UIToggledObjects, objects shown (activate) or hidden (deactivate) with a toggle's state.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();

    public List<GameObject> deactivate = new List<GameObject>();

    public void Toggle(bool val)
    {
        for (int i = 0; i < activate.Count; ++i) if (activate[i] != null) NGUITools.SetActive(activate[i], val);
        for (int i = 0; i < deactivate.Count; ++i) if (deactivate[i] != null) NGUITools.SetActive(deactivate[i], !val);
    }
}
