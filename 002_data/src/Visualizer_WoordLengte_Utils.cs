/*
 * Creates the bare GameObject a word-length ring is drawn on: a named child of root whose
 * MeshRenderer uses the given material, with shadows and probes off, and whose MeshFilter is left
 * empty for the ring controller to fill.
 */
using data;
using data.categories;
using UnityEngine;

public class Visualizer_WoordLengte_Utils {
    
    public static GameObject CreateRingGameObject(Transform root, Material material, string name) {
        GameObject ringGameObject = new GameObject();
        ringGameObject.transform.SetParent(root, false);
        ringGameObject.name = name;

        MeshRenderer meshRenderer = ringGameObject.AddComponent<MeshRenderer>();
        meshRenderer.material = material;
        // Reading material gives this renderer its own material instance in Unity, so colours stay
        // per ring.
        meshRenderer.material.color = Color.cyan;
        meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        meshRenderer.receiveShadows = false;
        meshRenderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
        meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;

        ringGameObject.AddComponent<MeshFilter>();

        return ringGameObject;
    }
    
}
