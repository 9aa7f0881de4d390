/*
 * Controls a vehicle's siren audio, flashing emission texture and back lights. Only vehicles with
 * PlayerCanUse get a kinematic rigidbody, a cached AudioSource and the light loop at start.
 * PlaySiren relies on that setup, while SirenToggle looks up the AudioSource itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomVehicleStats : MonoBehaviour
{
    public Transform EntrancePoint;
    [SerializeField] bool PlayerCanUse;
    AudioSource AS;

    //Only for police car
    [SerializeField]
    Texture[] textures;
    [SerializeField]
    GameObject mesh;
    [SerializeField]
    GameObject BackLights_1;
    [SerializeField]
    GameObject BackLights_2;

    public GameObject SpawnUnits;
   
    bool Siren;
    void Start ()
    {
        if (PlayerCanUse)
        {
            GetComponent<Rigidbody>().isKinematic = true;
            AS = GetComponent<AudioSource>();
            StartCoroutine(UpdateLights());
        }
    }

    /// <summary>
    /// Swaps the first material's emission map between textures[0] and textures[1] every half
    /// second, then starts a new copy of itself, giving an endless one-second cycle.
    /// </summary>
    IEnumerator UpdateLights()
    {
        mesh.GetComponent<MeshRenderer>().materials[0].SetTexture("_EmissionMap", textures[0]);
        yield return new WaitForSeconds(0.5f);
        mesh.GetComponent<MeshRenderer>().materials[0].SetTexture("_EmissionMap", textures[1]);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(UpdateLights());
    }

    public void PlaySiren(bool state)
    {
        AS.enabled = state;
    }

    /// <summary>
    /// Turns both back-light objects on or off to match state, touching only those not already in
    /// that state.
    /// </summary>
    public void BackLightState(bool state)
    {
        if(state)
        {
            if (!BackLights_1.activeInHierarchy)
            {
                BackLights_1.SetActive(true);
            }
            if (!BackLights_2.activeInHierarchy)
            {
                BackLights_2.SetActive(true);
            }
        }

        if (!state)
        {
            if (BackLights_1.activeInHierarchy)
            {
                BackLights_1.SetActive(false);
            }
            if (BackLights_2.activeInHierarchy)
            {
                BackLights_2.SetActive(false);
            }
        }
    }

    public void SirenToggle()
    {
        // Siren starts false, so the first toggle enables the audio; PlaySiren never changes this
        // flag.
        Siren = !Siren;
        GetComponent<AudioSource>().enabled = Siren;
    }
}
