/*
 * Instantiates mushroom prefabs and passes their setup data in the same call, naming each clone
 * with a static counter.
 */
using UnityEngine;

public static class MushroomExtensionMethod
{
    static int creationIndex = 0;

    public static UnityEngine.Object Instantiate(this UnityEngine.Object thisObj, UnityEngine.Object original, Vector3 position, GameObject character, MushroomColor mushroomColor, GameObject canvasPoints)
    {
        GameObject instance = Object.Instantiate(original, position, Quaternion.identity) as GameObject;
        // Both overloads share the counter, and nothing resets it. A prefab named Mushroom
        // therefore gives Mushroom(Clone)0, Mushroom(Clone)1 and so on, and StartsWith name checks
        // still match.
        instance.name = instance.name + creationIndex++;
        instance.GetComponent<MushroomController>().SetInitialParams(character, mushroomColor);
        instance.GetComponent<MushroomColliderController>().SetInitialParams(canvasPoints);
        return instance;
    }

    public static UnityEngine.Object Instantiate(this UnityEngine.Object thisObj, UnityEngine.Object original, Vector3 position, Transform transform, GameObject character, MushroomColor mushroomColor, bool showArrow)
    {
        // This overload parents the instance and sets up only MushroomController.
        // MushroomColliderController keeps a null canvasPoints, so a collected mushroom fades in
        // place.
        GameObject instance = Object.Instantiate(original, position, Quaternion.identity, transform) as GameObject;
        instance.name = instance.name + creationIndex++;
        instance.GetComponent<MushroomController>().SetInitialParams(character, mushroomColor, showArrow);
        return instance;
    }
}
