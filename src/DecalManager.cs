/*
 * Adds nothing to ObjectManager, so it keeps the single roll and the uniform prefab pick.
 */
using UnityEngine;
using branoren;

public class DecalManager : ObjectManager
{
}
