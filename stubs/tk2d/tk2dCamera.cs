// Replacement of 2D Toolkit written for this project (only the members the scripts call): the
// camera's resolution overrides and the anchor's camera binding. Nothing is laid out.
using System;
using UnityEngine;

[Serializable]
public class tk2dCameraResolutionOverride
{
    public enum AutoScaleMode { None, FitWidth, FitHeight }

    public AutoScaleMode autoScaleMode = AutoScaleMode.None;
}

public class tk2dCamera : MonoBehaviour
{
    public tk2dCameraResolutionOverride[] resolutionOverride = { new tk2dCameraResolutionOverride() };
}

public class tk2dCameraAnchor : MonoBehaviour
{
    [SerializeField] tk2dCamera m_Camera;

    /// <summary>The camera the anchor is bound to.</summary>
    public tk2dCamera anchorCamera { get { return m_Camera; } }

    public void SetCamera(tk2dCamera camera) { m_Camera = camera; }
}
