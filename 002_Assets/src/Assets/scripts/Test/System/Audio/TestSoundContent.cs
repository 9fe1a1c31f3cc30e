/*
 * A test screen for auditioning the game's sounds. It lists every BGM, SE, PC voice, NPC voice and
 * random voice entry from the sound databases as a button, and plays that entry when the button is
 * clicked. Start builds seven scrolling grids, one per list, and hides them all. The list buttons
 * then show one panel at a time and record the choice in mode. PC voice playback also uses the sex
 * and voiceType fields, which the keyboard (A, D, S) or the buttons change. Update redraws the two
 * labels that show those fields every frame.
 */
using UnityEngine;


class TestSoundContent : StandardContentAdapterForNGUI
{
    /// <summary>
    /// Template for every row in every grid. Each Init method dereferences the
    /// UIDragPanelContentsLimit, the child UILabel and the UIButtonMessage on the copy it creates,
    /// so the prefab must carry all three.
    /// </summary>
    [SerializeField]
    UIDragPanelContentsLimit buttonPrefab;
    /// <summary>
    /// Each draggable panel is paired with the grid that follows it. The panel hosts that grid's
    /// rows, and the rows are bound to it so they scroll inside it.
    /// </summary>
    [SerializeField]
    UIDraggablePanel bgmDraggablePanel;
    [SerializeField]
    UIGrid bgmGrid;
    [SerializeField]
    UIDraggablePanel seDraggablePanel;
    [SerializeField]
    UIGrid seGrid;
    /// <summary>
    /// Second SE panel. InitSeGrid2 fills its grid only with SeDatabase entries counted past the
    /// 450th.
    /// </summary>
    [SerializeField]
    UIDraggablePanel seDraggablePanel2;
    [SerializeField]
    UIGrid seGrid2;
    [SerializeField]
    UIDraggablePanel pcVoiceDraggablePanel;
    [SerializeField]
    UIGrid pcVoiceGrid;
    [SerializeField]
    UIDraggablePanel npcVoiceDraggablePanel;
    [SerializeField]
    UIGrid npcVoiceGrid;
    [SerializeField]
    UIDraggablePanel pcRandomVoiceDraggablePanel;
    [SerializeField]
    UIGrid pcRandomVoiceGrid;
    [SerializeField]
    UIDraggablePanel npcRandomVoiceDraggablePanel;
    [SerializeField]
    UIGrid npcRandomVoiceGrid;
    /// <summary>
    /// Written in Start and then on every Update. A handler that changes sex or voiceType only
    /// needs to update the field.
    /// </summary>
    [SerializeField]
    UILabel labelSex;
    [SerializeField]
    UILabel labelVoiceType;
    [SerializeField]
    ContentAllSetter contentAllSetter;

    /// <summary>
    /// Tracks which list panel is showing. It is NONE only until the first list button is clicked.
    /// The BGM, voice and random voice handlers return early when their mode is already set.
    /// </summary>
    enum SoundMode
    {
        NONE = 0,
        BGM = 1,
        SE = 2,
        PC_VOICE = 3,
        NPC_VOICE = 4,
        PC_RANDOM_VOICE = 5,
        NPC_RANDOM_VOICE = 6,
    }

    SoundMode mode = SoundMode.NONE;

    /// <summary>
    /// Passed to the PC voice and PC random voice playback calls at click time, so a toggle affects
    /// the next click without rebuilding any grid.
    /// </summary>
    Sex sex = Sex.Man;

    /// <summary>
    /// Kept within 1..3. Every increment or decrement wraps at the ends, so 3 goes to 1 and 1 goes
    /// to 3.
    /// </summary>
    int voiceType = 1;

    [System.Reflection.ObfuscationAttribute(Exclude=true)]
    internal static readonly bool INTERNAL_RESOURCE = true;

    /// <summary>
    /// The new modifier hides a same-named member of the base class and gives this content's prefab
    /// path instead.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal new static readonly string PREFAB_NAME = "Test/System/Audio/TestSoundContent/TestSoundContent";

    /// <summary>
    /// Builds all seven grids from the databases, hides every panel with its scroll bar, and shows
    /// the starting sex and voice type. Nothing is visible until a list button is clicked.
    /// </summary>
    void Start()
    {
        InitBgmGrid();

        InitSeGrid();

        InitSeGrid2();

        InitPcVoiceGrid();

        InitNpcVoiceGrid();

        InitPcRandomVoiceGrid();

        InitNpcRandomVoiceGrid();

        // Each panel is hidden together with its vertical scroll bar. The bar is turned off as a
        // separate object, so hiding only the panel would leave the bar showing.
        bgmDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        bgmDraggablePanel.gameObject.SetActive(false);
        seDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        seDraggablePanel.gameObject.SetActive(false);
        seDraggablePanel2.verticalScrollBar.gameObject.SetActive(false);
        seDraggablePanel2.gameObject.SetActive(false);
        pcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcVoiceDraggablePanel.gameObject.SetActive(false);
        npcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcVoiceDraggablePanel.gameObject.SetActive(false);
        pcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcRandomVoiceDraggablePanel.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.gameObject.SetActive(false);

        if (sex == Sex.Man)
        {
            labelSex.text = "男";
        }
        else
        {
            labelSex.text = "女";
        }

        // Concatenating with string.Empty turns the int into its text, so voiceType 2 shows as
        // "2".
        labelVoiceType.text = string.Empty + voiceType;
    }

    /// <summary>
    /// Polls the keyboard once per frame. A and D step voiceType down or up with wrap-around, and S
    /// toggles sex. After that it redraws both labels whether or not a key was pressed.
    /// </summary>
    void Update()
    {
        // The else-if chain handles at most one key per frame, with A checked first, then D, then
        // S.
        if (Input.GetKeyDown(KeyCode.A))
        {
            voiceType--;
            if (voiceType < 1)
            {
                // Wrap example: at 1, pressing A gives 0, which is below 1, so the value becomes
                // 3.
                voiceType = 3;
            }
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            voiceType++;
            if (voiceType > 3)
            {
                voiceType = 1;
            }
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            if (sex == Sex.Man)
            {
                sex = Sex.Woman;
                labelSex.text = "女";
            }
            else
            {
                sex = Sex.Man;
                labelSex.text = "男";
            }
        }

        // Redrawn every frame, so changes made by OnClickChangeSexButton and the voice type
        // buttons, which touch only the fields, show up here on the next frame.
        if (sex == Sex.Man)
        {
            labelSex.text = "男";
        }
        else
        {
            labelSex.text = "女";
        }

        labelVoiceType.text = string.Empty + voiceType;
    }

    /// <summary>
    /// Shows the BGM panel and hides all the others. Clicking again while mode is already BGM does
    /// nothing.
    /// </summary>
    void OnClickBgmListButton()
    {
        if (mode == SoundMode.BGM)
        {
            return;
        }

        mode = SoundMode.BGM;

        bgmDraggablePanel.verticalScrollBar.gameObject.SetActive(true);
        bgmDraggablePanel.gameObject.SetActive(true);

        seDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        seDraggablePanel.gameObject.SetActive(false);
        seDraggablePanel2.verticalScrollBar.gameObject.SetActive(false);
        seDraggablePanel2.gameObject.SetActive(false);

        pcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcVoiceDraggablePanel.gameObject.SetActive(false);
        npcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcVoiceDraggablePanel.gameObject.SetActive(false);

        pcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcRandomVoiceDraggablePanel.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// UIButtonMessage passes in the clicked row's object. The BGM entry is read back from the
    /// TestBgmData component that InitBgmGrid attached to that row.
    /// </summary>
    void OnPlayBgm(GameObject target)
    {
        BgmData bgmData = target.GetComponent<TestBgmData>().bgmData;
        // This is the only playback handler that writes a log line.
        Debug.Log(" ---- Play BGM:" + bgmData.key_name);
        SoundUtility.PlayBGM(bgmData.key_name);
    }

    /// <summary>
    /// Creates one button per BgmDatabase entry as a child of bgmGrid, labelled with its key_name.
    /// Each button stores its entry in a TestBgmData component for OnPlayBgm to read later.
    /// </summary>
    void InitBgmGrid()
    {
        foreach (BgmData bgmData in BgmDatabase.AllData)
        {
            // The new row is a copy of buttonPrefab parented under the grid, so the grid lays it
            // out with the other rows.
            GameObject buttonObject = NGUITools.AddChild(bgmGrid.gameObject, buttonPrefab.gameObject);

            TestBgmData testBgmData = buttonObject.AddComponent<TestBgmData>();
            testBgmData.bgmData = bgmData;

            var draggablePanelContentsLimit = buttonObject.GetComponent<UIDragPanelContentsLimit>();
            // Binds the row to its panel so dragging the row scrolls bgmDraggablePanel.
            draggablePanelContentsLimit.draggablePanel = bgmDraggablePanel;

            UILabel label = buttonObject.GetComponentInChildren<UILabel>();
            label.text = bgmData.key_name;

            var buttonMessage = buttonObject.GetComponent<UIButtonMessage>();
            // The button calls its handler by name on this object, so renaming OnPlayBgm without
            // updating this string would leave every BGM button doing nothing.
            buttonMessage.target = this.gameObject;
            buttonMessage.functionName = "OnPlayBgm";
        }

        // Asks the grid to lay out all the rows just added, once, after the loop, rather than
        // after each row.
        bgmGrid.repositionNow = true;

        contentAllSetter.Setup(bgmGrid.gameObject);
    }


    /// <summary>
    /// Shows the first SE panel. Both SE panels set the same mode, SoundMode.SE, so this handler
    /// has no same-mode return and always runs, which lets it switch over from the second SE panel.
    /// </summary>
    void OnClickSeListButton()
    {
        mode = SoundMode.SE;

        seDraggablePanel2.gameObject.SetActive(false);
        seDraggablePanel2.verticalScrollBar.gameObject.SetActive(false);

        seDraggablePanel.verticalScrollBar.gameObject.SetActive(true);
        seDraggablePanel.gameObject.SetActive(true);

        bgmDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        bgmDraggablePanel.gameObject.SetActive(false);

        pcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcVoiceDraggablePanel.gameObject.SetActive(false);
        npcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcVoiceDraggablePanel.gameObject.SetActive(false);

        pcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcRandomVoiceDraggablePanel.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Mirror of OnClickSeListButton for the second SE panel. It also sets SoundMode.SE, so it
    /// likewise always runs.
    /// </summary>
    void OnClickSeListButton2()
    {
        mode = SoundMode.SE;

        seDraggablePanel.gameObject.SetActive(false);
        seDraggablePanel.verticalScrollBar.gameObject.SetActive(false);

        seDraggablePanel2.gameObject.SetActive(true);
        seDraggablePanel2.verticalScrollBar.gameObject.SetActive(true);

        bgmDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        bgmDraggablePanel.gameObject.SetActive(false);

        pcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcVoiceDraggablePanel.gameObject.SetActive(false);
        npcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcVoiceDraggablePanel.gameObject.SetActive(false);

        pcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcRandomVoiceDraggablePanel.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reads the SE entry from the row's TestSeData component and plays it by key_name. Both SE
    /// grids route their clicks here.
    /// </summary>
    void OnPlaySe(GameObject target)
    {
        SeData seData = target.GetComponent<TestSeData>().seData;
        SoundUtility.PlaySE(seData.key_name);
    }

    /// <summary>
    /// Fills the first SE grid from the start of SeDatabase. A counter ends the loop once it passes
    /// 450, which splits a long SE list across this grid and seGrid2.
    /// </summary>
    void InitSeGrid()
    {
        int seCount = 0;
        foreach (SeData seData in SeDatabase.AllData)
        {
            GameObject buttonObject = NGUITools.AddChild(seGrid.gameObject, buttonPrefab.gameObject);

            TestSeData testSeData = buttonObject.AddComponent<TestSeData>();
            testSeData.seData = seData;

            var draggablePanelContentsLimit = buttonObject.GetComponent<UIDragPanelContentsLimit>();
            draggablePanelContentsLimit.draggablePanel = seDraggablePanel;

            UILabel label = buttonObject.GetComponentInChildren<UILabel>();
            label.text = seData.key_name;

            var buttonMessage = buttonObject.GetComponent<UIButtonMessage>();
            buttonMessage.target = this.gameObject;
            buttonMessage.functionName = "OnPlaySe";
            seCount++;

            // The counter is checked after the row is added, so the loop ends just after the row
            // that takes the count past 450.
            if (seCount > 450)
            {
                break;
            }
        }

        seGrid.repositionNow = true;

        contentAllSetter.Setup(seGrid.gameObject);
    }


    /// <summary>
    /// Walks the whole of SeDatabase but adds a row only once the running count is past 450. The
    /// entries that went into the first grid are counted and skipped.
    /// </summary>
    void InitSeGrid2()
    {
        int seCount = 0;
        foreach (SeData seData in SeDatabase.AllData)
        {
            // The counter is advanced before the check, so the first entry gets count 1 and rows
            // start from count 451.
            seCount++;
            if (seCount > 450)
            {
                GameObject buttonObject = NGUITools.AddChild(seGrid2.gameObject, buttonPrefab.gameObject);

                TestSeData testSeData = buttonObject.AddComponent<TestSeData>();
                testSeData.seData = seData;

                var draggablePanelContentsLimit = buttonObject.GetComponent<UIDragPanelContentsLimit>();
                draggablePanelContentsLimit.draggablePanel = seDraggablePanel2;

                UILabel label = buttonObject.GetComponentInChildren<UILabel>();
                label.text = seData.key_name;

                var buttonMessage = buttonObject.GetComponent<UIButtonMessage>();
                buttonMessage.target = this.gameObject;
                buttonMessage.functionName = "OnPlaySe";
            }
        }

        seGrid2.repositionNow = true;

        contentAllSetter.Setup(seGrid2.gameObject);
    }


    /// <summary>
    /// Shows the PC voice panel and hides the others, returning early if it is already shown.
    /// </summary>
    void OnClickPcVoiceListButton()
    {
        if (mode == SoundMode.PC_VOICE)
        {
            return;
        }

        mode = SoundMode.PC_VOICE;

        pcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(true);
        pcVoiceDraggablePanel.gameObject.SetActive(true);

        seDraggablePanel2.verticalScrollBar.gameObject.SetActive(false);
        seDraggablePanel2.gameObject.SetActive(false);

        bgmDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        bgmDraggablePanel.gameObject.SetActive(false);
        seDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        seDraggablePanel.gameObject.SetActive(false);

        npcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcVoiceDraggablePanel.gameObject.SetActive(false);

        pcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcRandomVoiceDraggablePanel.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the clicked PC voice with the current sex and voiceType, read at click time rather
    /// than when the grid was built.
    /// </summary>
    void OnPlayPcVoice(GameObject target)
    {
        PcVoiceData pcVoiceData = target.GetComponent<TestPcVoiceData>().pcVoiceData;
        SoundUtility.PlayPcVoice(pcVoiceData.key_name, sex, voiceType);
    }

    /// <summary>
    /// Builds the PC voice rows the same way InitBgmGrid builds its rows, using a TestPcVoiceData
    /// component and OnPlayPcVoice as the click target.
    /// </summary>
    void InitPcVoiceGrid()
    {
        foreach (PcVoiceData pcVoiceData in PcVoiceDatabase.AllData)
        {
            GameObject buttonObject = NGUITools.AddChild(pcVoiceGrid.gameObject, buttonPrefab.gameObject);

            TestPcVoiceData testPcVoiceData = buttonObject.AddComponent<TestPcVoiceData>();
            testPcVoiceData.pcVoiceData = pcVoiceData;

            var draggablePanelContentsLimit = buttonObject.GetComponent<UIDragPanelContentsLimit>();
            draggablePanelContentsLimit.draggablePanel = pcVoiceDraggablePanel;

            UILabel label = buttonObject.GetComponentInChildren<UILabel>();
            label.text = pcVoiceData.key_name;

            var buttonMessage = buttonObject.GetComponent<UIButtonMessage>();
            buttonMessage.target = this.gameObject;
            buttonMessage.functionName = "OnPlayPcVoice";
        }

        pcVoiceGrid.repositionNow = true;

        contentAllSetter.Setup(pcVoiceGrid.gameObject);
    }


    /// <summary>
    /// Shows the NPC voice panel and hides the others, returning early if it is already shown.
    /// </summary>
    void OnClickNpcVoiceListButton()
    {
        if (mode == SoundMode.NPC_VOICE)
        {
            return;
        }

        mode = SoundMode.NPC_VOICE;

        npcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(true);
        npcVoiceDraggablePanel.gameObject.SetActive(true);

        seDraggablePanel2.verticalScrollBar.gameObject.SetActive(false);
        seDraggablePanel2.gameObject.SetActive(false);

        bgmDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        bgmDraggablePanel.gameObject.SetActive(false);
        seDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        seDraggablePanel.gameObject.SetActive(false);

        pcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcVoiceDraggablePanel.gameObject.SetActive(false);

        pcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcRandomVoiceDraggablePanel.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// NPC voices are played by key alone. sex and voiceType are not passed.
    /// </summary>
    void OnPlayNpcVoice(GameObject target)
    {
        NpcVoiceData npcVoiceData = target.GetComponent<TestNpcVoiceData>().npcVoiceData;
        SoundUtility.PlayNpcVoice(npcVoiceData.key_name);
    }

    /// <summary>
    /// Builds the NPC voice rows, storing each entry in a TestNpcVoiceData component and sending
    /// clicks to OnPlayNpcVoice.
    /// </summary>
    void InitNpcVoiceGrid()
    {
        foreach (NpcVoiceData npcVoiceData in NpcVoiceDatabase.AllData)
        {
            GameObject buttonObject = NGUITools.AddChild(npcVoiceGrid.gameObject, buttonPrefab.gameObject);

            TestNpcVoiceData testNpcVoiceData = buttonObject.AddComponent<TestNpcVoiceData>();
            testNpcVoiceData.npcVoiceData = npcVoiceData;

            var draggablePanelContentsLimit = buttonObject.GetComponent<UIDragPanelContentsLimit>();
            draggablePanelContentsLimit.draggablePanel = npcVoiceDraggablePanel;

            UILabel label = buttonObject.GetComponentInChildren<UILabel>();
            label.text = npcVoiceData.key_name;

            var buttonMessage = buttonObject.GetComponent<UIButtonMessage>();
            buttonMessage.target = this.gameObject;
            buttonMessage.functionName = "OnPlayNpcVoice";
        }

        npcVoiceGrid.repositionNow = true;

        contentAllSetter.Setup(npcVoiceGrid.gameObject);
    }


    /// <summary>
    /// Shows the PC random voice panel and hides the others, returning early if it is already
    /// shown.
    /// </summary>
    void OnClickPcRandomVoiceListButton()
    {
        if (mode == SoundMode.PC_RANDOM_VOICE)
        {
            return;
        }

        mode = SoundMode.PC_RANDOM_VOICE;

        pcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(true);
        pcRandomVoiceDraggablePanel.gameObject.SetActive(true);

        seDraggablePanel2.verticalScrollBar.gameObject.SetActive(false);
        seDraggablePanel2.gameObject.SetActive(false);

        bgmDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        bgmDraggablePanel.gameObject.SetActive(false);
        seDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        seDraggablePanel.gameObject.SetActive(false);

        pcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcVoiceDraggablePanel.gameObject.SetActive(false);
        npcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcVoiceDraggablePanel.gameObject.SetActive(false);

        npcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcRandomVoiceDraggablePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays by random_key_name with the current sex and voiceType, like OnPlayPcVoice.
    /// </summary>
    void OnPlayPcRandomVoice(GameObject target)
    {
        PcRandomVoiceData pcRandomVoiceData = target.GetComponent<TestPcRandomVoiceData>().pcRandomVoiceData;
        SoundUtility.PlayRandomPcVoice(pcRandomVoiceData.random_key_name, sex, voiceType);
    }

    /// <summary>
    /// Random voice rows are labelled and played by random_key_name rather than key_name.
    /// </summary>
    void InitPcRandomVoiceGrid()
    {
        foreach (PcRandomVoiceData pcRandomVoiceData in PcRandomVoiceDatabase.AllData)
        {
            GameObject buttonObject = NGUITools.AddChild(pcRandomVoiceGrid.gameObject, buttonPrefab.gameObject);

            TestPcRandomVoiceData testPcRandomVoiceData = buttonObject.AddComponent<TestPcRandomVoiceData>();
            testPcRandomVoiceData.pcRandomVoiceData = pcRandomVoiceData;

            var draggablePanelContentsLimit = buttonObject.GetComponent<UIDragPanelContentsLimit>();
            draggablePanelContentsLimit.draggablePanel = pcRandomVoiceDraggablePanel;

            UILabel label = buttonObject.GetComponentInChildren<UILabel>();
            label.text = pcRandomVoiceData.random_key_name;

            var buttonMessage = buttonObject.GetComponent<UIButtonMessage>();
            buttonMessage.target = this.gameObject;
            buttonMessage.functionName = "OnPlayPcRandomVoice";
        }

        pcRandomVoiceGrid.repositionNow = true;

        contentAllSetter.Setup(pcRandomVoiceGrid.gameObject);
    }


    /// <summary>
    /// Shows the NPC random voice panel and hides the others, returning early if it is already
    /// shown.
    /// </summary>
    void OnClickNpcRandomVoiceListButton()
    {
        if (mode == SoundMode.NPC_RANDOM_VOICE)
        {
            return;
        }

        mode = SoundMode.NPC_RANDOM_VOICE;

        npcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(true);
        npcRandomVoiceDraggablePanel.gameObject.SetActive(true);

        seDraggablePanel2.verticalScrollBar.gameObject.SetActive(false);
        seDraggablePanel2.gameObject.SetActive(false);

        bgmDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        bgmDraggablePanel.gameObject.SetActive(false);
        seDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        seDraggablePanel.gameObject.SetActive(false);

        pcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcVoiceDraggablePanel.gameObject.SetActive(false);
        npcVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        npcVoiceDraggablePanel.gameObject.SetActive(false);

        pcRandomVoiceDraggablePanel.verticalScrollBar.gameObject.SetActive(false);
        pcRandomVoiceDraggablePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays by random_key_name alone. sex and voiceType are not passed.
    /// </summary>
    void OnPlayNpcRandomVoice(GameObject target)
    {
        NpcRandomVoiceData npcRandomVoiceData = target.GetComponent<TestNpcRandomVoiceData>().npcRandomVoiceData;
        SoundUtility.PlayRandomNpcVoice(npcRandomVoiceData.random_key_name);
    }

    /// <summary>
    /// Builds the NPC random voice rows, storing each entry in a TestNpcRandomVoiceData component
    /// and sending clicks to OnPlayNpcRandomVoice.
    /// </summary>
    void InitNpcRandomVoiceGrid()
    {
        foreach (NpcRandomVoiceData npcRandomVoiceData in NpcRandomVoiceDatabase.AllData)
        {
            GameObject buttonObject = NGUITools.AddChild(npcRandomVoiceGrid.gameObject, buttonPrefab.gameObject);

            TestNpcRandomVoiceData testNpcRandomVoiceData = buttonObject.AddComponent<TestNpcRandomVoiceData>();
            testNpcRandomVoiceData.npcRandomVoiceData = npcRandomVoiceData;

            var draggablePanelContentsLimit = buttonObject.GetComponent<UIDragPanelContentsLimit>();
            draggablePanelContentsLimit.draggablePanel = npcRandomVoiceDraggablePanel;

            UILabel label = buttonObject.GetComponentInChildren<UILabel>();
            label.text = npcRandomVoiceData.random_key_name;

            var buttonMessage = buttonObject.GetComponent<UIButtonMessage>();
            buttonMessage.target = this.gameObject;
            buttonMessage.functionName = "OnPlayNpcRandomVoice";
        }

        npcRandomVoiceGrid.repositionNow = true;

        contentAllSetter.Setup(npcRandomVoiceGrid.gameObject);
    }


    /// <summary>
    /// Stops every BGM. The displayed list and mode are left as they are.
    /// </summary>
    void OnClickStopBgmButton()
    {
        SoundUtility.StopAllBGM();
    }

    void OnClickStopSeButton()
    {
        SoundUtility.StopAllSE();
    }

    /// <summary>
    /// Changes only the field. Update redraws labelSex on the next frame.
    /// </summary>
    void OnClickChangeSexButton()
    {
        if (sex == Sex.Man)
        {
            sex = Sex.Woman;
        }
        else
        {
            sex = Sex.Man;
        }
    }

    /// <summary>
    /// Same wrap as the D key: 3 becomes 4, which is above 3, so the value becomes 1.
    /// </summary>
    void OnClickVoiceTypePlusButton()
    {
        voiceType++;
        if (voiceType > 3)
        {
            voiceType = 1;
        }
    }

    /// <summary>
    /// Same wrap as the A key: 1 becomes 0, which is below 1, so the value becomes 3.
    /// </summary>
    void OnClickVoiceTypeMinusButton()
    {
        voiceType--;
        if (voiceType < 1)
        {
            voiceType = 3;
        }
    }

    /// <summary>
    /// Stops all SE and BGM before leaving for the login screen, so no sound started here keeps
    /// playing after the screen changes.
    /// </summary>
    void OnClickTitleButton()
    {
        SoundUtility.StopAllSE();
        SoundUtility.StopAllBGM();
        GameManager.GotoLogin();
    }
}
