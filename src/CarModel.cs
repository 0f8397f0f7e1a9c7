/*
 * Drives a car body's visuals: late-damage effects, a hit effect placed at collision points, trail
 * cleanup, and body, roof and texture changes on its renderer's materials. OnEnable and OnDisable
 * reset the effects and trails, so the same object can be shown again in a fresh state.
 */
using UnityEngine;


public class CarModel : MonoBehaviour
{
    [SerializeField]
    public MeshRenderer mesh;

    [SerializeField]
    internal int id;
    [SerializeField]
    internal GameObject[] hurtLaterEffects;
    [SerializeField]
    internal GameObject hurtEffects;
    [SerializeField]
    internal TrailRenderer[] trailRenders;
    [SerializeField]
    internal GameObject[] UnDamageEffect;

    #region public method
    /// <summary>
    /// Hides every late-damage effect first. Only when tr is true does it show one by health ratio:
    /// index 1 below 0.33, index 0 from 0.33 up to 0.66, none otherwise. For example, hpRate 0.5
    /// shows index 0. The array needs at least two entries.
    /// </summary>
    public void HurtEffect(float hpRate, bool tr) {
        foreach (var t in hurtLaterEffects) {
            t.SetActive(false);
        }
        if (tr) {
            if (hpRate < 0.33f) {
                hurtLaterEffects[1].SetActive(true);
            }
            else if (hpRate < 0.66f) {
                hurtLaterEffects[0].SetActive(true);
            }
        }
    }
    #endregion

    #region method
    void Awake() {
        foreach (var t in UnDamageEffect) {
            t.SetActive(false);
        }
    }

    /// <summary>
    /// Clearing the trails on disable keeps a re-enabled car from drawing a streak from where it
    /// last was.
    /// </summary>
    public void OnDisable() {
        foreach(var t in trailRenders) {
            t.Clear();
        }
    }

    public void OnEnable() {
        if(hurtEffects)
            hurtEffects.SetActive(false);
        foreach (var t in hurtLaterEffects) {
            t.SetActive(false);
        }
    }

    public void SetBodyColor(int index, Color color) {
        // Bodies whose id is above 8 keep their material colour.
        if (id > 8)
            return;
        // Renderer.materials gives this renderer its own material instances, so only this car
        // changes. Slot 0 is the body.
        mesh.materials[0].color = color;
    }
    public void SetBodyColor(Color color) {
        if (id > 8)
            return;
        mesh.materials[0].color = color;
    }
    public void SetRoofColor(int index, Color color) {
        // Slot 1 is the roof; meshes with a single material are left unchanged.
        if (mesh.materials.Length <= 1)
            return;
        mesh.materials[1].color = color;

    }
    public void SetRoofColor(Color color, Color specular) {
        if (mesh.materials.Length <= 1)
            return;
        mesh.materials[1].SetColor("_SpecColor", specular);
        mesh.materials[1].color = color;

    }
    public void SetTexture(Texture2D texture) {
        if (mesh.materials.Length <= 1)
            return;
        mesh.materials[1].SetTexture("_MainTex", texture);
    }

    void OnCollisionEnter(Collision collision) {
        hurtEffects.SetActive(true);
        // Moves the hit effect to the first contact point, converted into this car's local space.
        hurtEffects.transform.localPosition = transform.InverseTransformPoint(collision.contacts[0].point);
    }
    #endregion
}
