using UnityEngine;

/// <summary>
/// Has no behaviour yet; it can still serve as a marker component.
/// </summary>
public class MilkCollection : MonoBehaviour {

    // Start is called before the first frame update
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }
}
