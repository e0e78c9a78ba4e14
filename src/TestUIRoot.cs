/*
 * Holds a UICamera reference; Start and Update are empty.
 */
using UnityEngine;

public class TestUIRoot : MonoBehaviour {


    public UICamera uiCamera;

    void Start()
    {
    }

    void Update()
    {
    }
}
