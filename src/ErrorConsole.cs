using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Console panel for errors.
/// </summary>
public class ErrorConsole : MonoBehaviour
{
    /// <summary>
    /// Parent and TextColor are set in the inspector. TextColor defaults to red.
    /// </summary>
    [SerializeField]
    private RectTransform Parent;
    [SerializeField]
    private Color TextColor = Color.red;

    private void Start()
    {
    }

    private void Update()
    {
    }
}

// Types of game components.
public enum ComponentType { Collider, Rigidbody }
