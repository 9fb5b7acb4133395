/*
 * Switches its GameObject off again every time this component is enabled.
 */
using UnityEngine;

public class TJAlwaysDisableGameObject : MonoBehaviour
{
    private void OnEnable()
    {
        this.gameObject.SetActive(false);
    }
}
