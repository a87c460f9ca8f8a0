using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the chosen background behind the menus and fills the background menu, three backgrounds a
/// pack. The choice is kept by name, so a remote reorder of the list keeps it.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
    public BackgroundList backgroundList_data;
    public ButtonManager buttonManager_script;
    public BackgroundFadeController backgroundFade_script;
    public Transform background_parent;

    public UIColor uiColor;
    public GameEvent UIColorEvent;

    /// <summary>
    /// Ordered top to bottom; packs that scroll out at one end are moved to the other end.
    /// </summary>
    public List<BackgroundPack> backgroundPack_list;
    public float packDistance = 4.8f;

    private GameObject currentBackground_object;
    private string currentBackground_name;
    private int firstPack_index;
    private int filledLevel = -1;

    private List<BackgroundClass> backgrounds => backgroundList_data.backgroundList;

    private int packCount => (backgrounds.Count + 2) / 3;

    private string savedBackground
    {
        get
        {
            return PlayerPrefs.GetString("selectedBackground", "");
        }
        set
        {
            PlayerPrefs.SetString("selectedBackground", value);
        }
    }

    private void Start()
    {
        for (int i = 0; i < backgroundPack_list.Count; i++)
        {
            backgroundPack_list[i].StartData(this);
        }

        Background_SetSaved();

        backgroundList_data.backgroundRemote_data.dataAfterFetch(OnBackgroundRemote);
    }

    private void OnDestroy()
    {
        backgroundList_data.backgroundRemote_data.removeFromFetch(OnBackgroundRemote);
    }

    /// <summary>
    /// Refills the packs whenever the reached level has changed (a level solved, another language),
    /// so newly opened backgrounds show.
    /// </summary>
    private void Update()
    {
        if (filledLevel != StartManager.levelNum_last)
        {
            Packs_fill();
        }
    }

    private void OnBackgroundRemote(Background_Remote data)
    {
        backgroundList_data.ChangeOrder();
        filledLevel = -1;
        Background_SetSaved();
    }

    /// <summary>
    /// The saved background where it is open, else the first; the remote order may open it.
    /// </summary>
    private void Background_SetSaved()
    {
        int savedIndex = backgrounds.FindIndex(x => x.Name == savedBackground);
        int index = savedIndex >= 0 && isOpen(backgrounds[savedIndex]) ? savedIndex : 0;
        if (backgrounds[index].Name != currentBackground_name)
        {
            Background_Set(index, currentBackground_object != null);
        }
    }

    private bool isOpen(BackgroundClass background) =>
        StartManager.levelNum_last >= background.levelLock;

    // ####################################################    Packs

    private void Packs_fill()
    {
        filledLevel = StartManager.levelNum_last;
        for (int i = 0; i < backgroundPack_list.Count; i++)
        {
            backgroundPack_list[i].SetData(firstPack_index + i, ButtonData_ofPack(firstPack_index + i));
        }
    }

    /// <summary>
    /// Always three entries; a slot past the end of the list is null, which hides it.
    /// </summary>
    private List<BackgroundButtonData> ButtonData_ofPack(int packIndex)
    {
        List<BackgroundButtonData> dataList = new List<BackgroundButtonData>();
        for (int a = 0; a < 3; a++)
        {
            int index = packIndex * 3 + a;
            if (index < backgrounds.Count)
            {
                BackgroundClass background = backgrounds[index];
                dataList.Add(new BackgroundButtonData(background.Name, isOpen(background), background.viewSprite, background.levelLock));
            }
            else
            {
                dataList.Add(null);
            }
        }
        return dataList;
    }

    /// <summary>
    /// The top pack scrolled out above: it moves below the last one with the next pack's data.
    /// </summary>
    public void BackgroundPack_goDown()
    {
        int nextPack = firstPack_index + backgroundPack_list.Count;
        if (nextPack >= packCount) return;

        BackgroundPack pack = backgroundPack_list[0];
        BackgroundPack lastPack = backgroundPack_list[backgroundPack_list.Count - 1];
        pack.transform.position = lastPack.transform.position - new Vector3(0, packDistance, 0);
        backgroundPack_list.RemoveAt(0);
        backgroundPack_list.Add(pack);
        firstPack_index++;
        pack.SetData(nextPack, ButtonData_ofPack(nextPack));
    }

    /// <summary>
    /// The bottom pack scrolled out below: it moves above the first one with the previous pack's data.
    /// </summary>
    public void BackgroundPack_goUp()
    {
        int previousPack = firstPack_index - 1;
        if (previousPack < 0) return;

        BackgroundPack pack = backgroundPack_list[backgroundPack_list.Count - 1];
        BackgroundPack firstPack = backgroundPack_list[0];
        pack.transform.position = firstPack.transform.position + new Vector3(0, packDistance, 0);
        backgroundPack_list.RemoveAt(backgroundPack_list.Count - 1);
        backgroundPack_list.Insert(0, pack);
        firstPack_index--;
        pack.SetData(previousPack, ButtonData_ofPack(previousPack));
    }

    // ####################################################    Background

    public void SelectedBackground_inBackgroundMenu(int index)
    {
        if (backgrounds[index].Name == currentBackground_name) return;

        Background_Set(index, true);
        savedBackground = currentBackground_name;
    }

    /// <summary>
    /// The new background goes behind the old one, which fades out over it; the colours follow at
    /// once, faded on the buttons unless it is the first one.
    /// </summary>
    private void Background_Set(int index, bool isFade)
    {
        BackgroundClass background = backgrounds[index];
        GameObject oldBackground = currentBackground_object;

        currentBackground_name = background.Name;
        currentBackground_object = Instantiate(background.backgroundPrefab, background_parent);
        currentBackground_object.name = background.Name;
        currentBackground_object.transform.SetAsFirstSibling();
        currentBackground_object.SetActive(true);

        if (oldBackground != null)
        {
            backgroundFade_script.SetData(oldBackground);
        }

        BackgroundInfoClass info = currentBackground_object.GetComponent<BackgroundInfo>().info;
        uiColor.SetColor(info);
        UIColorEvent.Raise();

        if (!isFade)
        {
            buttonManager_script.Color_SetStart(info.btnMenuColor, info.btnGameColor);
        }
        buttonManager_script.ColorController(info);
    }
}

[Serializable]
public class BackgroundClass
{
    public string Name;
    public int levelLock;
    public Sprite viewSprite;
    public GameObject backgroundPrefab;

    /// <summary>
    /// The colours the background prefab's BackgroundInfo carries.
    /// </summary>
    public BackgroundInfoClass info;

    public BackgroundClass()
    {
    }

    /// <summary>
    /// A copy of a background that takes the levelLock of the slot it is moved to.
    /// </summary>
    public BackgroundClass(BackgroundClass background, int levelLock)
    {
        Name = background.Name;
        this.levelLock = levelLock;
        viewSprite = background.viewSprite;
        backgroundPrefab = background.backgroundPrefab;
        info = background.info;
    }
}

public class BackgroundButtonData
{
    public string name;
    public bool isOpen;
    public Sprite viewSprite;
    public int levelLock;

    public BackgroundButtonData(string name, bool isOpen, Sprite viewSprite, int levelLock)
    {
        this.name = name;
        this.isOpen = isOpen;
        this.viewSprite = viewSprite;
        this.levelLock = levelLock;
    }
}
