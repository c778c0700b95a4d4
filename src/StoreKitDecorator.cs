using UnityEngine;
using branoren;

/// <summary>
/// Declares no members of its own.
/// </summary>
public class StoreKitDecorator : MonoBehaviourDispatcher {
}
