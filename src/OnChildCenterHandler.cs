using UnityEngine;

/// <summary>
/// Called with the child that has just become the centred one.
/// </summary>
public delegate void OnChildCenterHandler(GameObject centerChild);
