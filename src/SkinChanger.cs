/*
 * Puts a chosen skin into one material slot of the first Renderer on this object or its children,
 * optionally gated by a lock flag kept in PlayerPrefs. When checkPrefs is set, a locked skin shows
 * darkSkin instead; Lock and Unlock write the flag and then reapply the skin at once.
 */
using UnityEngine;

public class SkinChanger : MonoBehaviour
{
    public int idMaterial;
    public Material darkSkin;
    public Material[] skins;
    public int currentSkin;

    public bool onStart;
    public bool useRandom;

    public bool checkPrefs;
    public string checkPrefsString = "skin{0}";
    

    private Renderer _renderer;

    /// <summary>
    /// The key is checkPrefsString filled with currentSkin, so skin 2 reads "skin2"; 1 means
    /// unlocked and a missing key counts as locked.
    /// </summary>
    public bool GetStatus()
    {
        return PlayerPrefs.GetInt(string.Format(checkPrefsString, currentSkin), 0) == 1;
    }

    public void SetStatus(bool status)
    {
        PlayerPrefs.SetInt(string.Format(checkPrefsString, currentSkin), status ? 1 : 0);
        PlayerPrefs.Save();
    }

    [EditorButton]
    public void Lock()
    {
        SetStatus(false);
        SetSkin();
    }

    [EditorButton]
    public void Unlock()
    {
        SetStatus(true);
        SetSkin();
    }

    new Renderer renderer
    {
        set { _renderer = value; }
        get
        {
            if (_renderer == null)
            {
                _renderer = GetComponentInChildren<Renderer>();
            }
            return _renderer;
        }
    }

    void Start()
    {
        if (onStart)
        {
            if (useRandom)
            {
                currentSkin = Random.Range(0, skins.Length);
            }

            SetSkin();
        }
    }

    public void SetSkin(int id)
    {
        if (renderer)
        {
            if (checkPrefs)
            {
                // The flag read here belongs to currentSkin, whatever id is passed.
                if (GetStatus())
                {
                    SetSkin(skins[id]);
                }
                else
                {
                    SetDark();
                }
            }
            else
            {
                SetSkin(skins[id]);
            }
        }
    }

    public void SetSkin(Material newSkin)
    {
        // In play mode materials gives this renderer its own instances, while in the editor
        // sharedMaterials is changed instead; either array is a copy, so it is edited and assigned
        // back.
        if (Application.isPlaying)
        {
            Material[] materials = this.renderer.materials;
            materials[idMaterial] = newSkin;
            this.renderer.materials = materials;
        }
        else
        {
            Material[] materials = this.renderer.sharedMaterials;
            materials[idMaterial] = newSkin;
            this.renderer.sharedMaterials = materials;
        }

    }

    [EditorButton]
    public void SetSkin()
    {
        SetSkin(currentSkin);
    }

    [EditorButton]
    public void SetDark()
    {
        SetSkin(darkSkin);
    }

    

}
