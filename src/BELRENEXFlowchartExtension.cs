/*
 * Turns a tab-separated scene script into Fungus blocks and commands on the Flowchart attached to
 * the same GameObject, then starts the scene. ParseFlowchart or ParseFlowchartString subscribe a
 * one-shot handler to ConversionEnded and hand the text to the matching ParseSceneFile method.
 * That method builds a fresh ConverterInfo and feeds each line to ProcessRow. ProcessRow sends a
 * row either to a command registered in VNDataManager's dictionary or to a
 * BELRENEXCommandConverter factory, and all of them share the ConverterInfo's current block, known
 * block names and pending question. When every row is done, ConversionEnded fires and the handler
 * starts the scene a frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fungus;
using UnityEngine;

/// <summary>
/// Conversion state passed by ref to every converter call during one parse; each ParseSceneFile
/// call builds a new instance, so block names, counters and question state start empty for every
/// parse.
/// </summary>
[System.Serializable]
public class ConverterInfo
{
    public Flowchart flowchart;
    public int Blocks;
    public Block CurrentBlock;
    public Dictionary<string, Block> CurrentBlocks = new Dictionary<string, Block>();
    /// <summary>
    /// When set, ProcessRow passes QuestionRow to CreateSayCommand at the first following row whose
    /// first column is not exactly "choice".
    /// </summary>
    public bool HasFloatingQuestion;
    public string[] QuestionRow = new string[1];
    /// <summary>
    /// Counts commands added through this instance and supplies each new command's ItemId.
    /// </summary>
    private int commandCount;
    /// <summary>
    /// Vertical spacing between new blocks in the flowchart layout.
    /// </summary>
    private float yD = 50;


    public T AddCommandToCurrentBlock<T>() where T : Command
    {
        return AddCommandToBlock< T >(CurrentBlock);
    }

    public T AddCommandToBlock<T>(Block b) where T : Command
    {
        // Incremented before use, so the first command added through this instance gets ItemId 1
        // and the fifth gets 5.
        commandCount++;

        T newCommand = b.gameObject.AddComponent<T>();

        b.GetFlowchart().AddSelectedCommand(newCommand);

        newCommand.OnCommandAdded(b);

        b.CommandList.Add(newCommand);

        newCommand.ParentBlock = b;

        newCommand.ItemId = commandCount;

        // Taken after the Add, so it is the command's position in CommandList, for example 0 for a
        // block's first command.
        newCommand.CommandIndex = b.CommandList.Count - 1;

        return newCommand;
    }
    public bool BlockExists(string blockName)
    {
        return CurrentBlocks.ContainsKey(blockName);
    }
    /// <summary>
    /// Resets block tracking only; HasFloatingQuestion, QuestionRow and commandCount are not
    /// touched here.
    /// </summary>
    public void InitData(Flowchart _flowchart)
    {
        flowchart = _flowchart;

        Blocks = 0;
        CurrentBlock = null;
        CurrentBlocks.Clear();
    }

    public Block CreateBlockInFlowchart(string blockName)
    {
        // Blocks are stacked at x 50: with three blocks registered, the new one sits at y 150.
        // Blocks grows only in AddBlock, so blocks created without being registered all get the
        // same height.
        Vector2 v = new Vector2(50, Blocks * yD);
        Block b = null;
        
        // A name that is already registered returns that block instead of creating a second one. A
        // new block is not registered here and only becomes visible to BlockExists and GetBlock
        // after AddBlock.
        if (!CurrentBlocks.ContainsKey(blockName))
        {
            b = flowchart.CreateBlock(v);
            b.BlockName = blockName;
            flowchart.AddSelectedBlock(b);
        }
        else
        {
            b = GetBlock(blockName);
        }

        return b;
    }

    public void AddBlock(Block b)
    {
        // Registering a name again replaces the stored block without advancing Blocks, so layout
        // positions count distinct names.
        if (CurrentBlocks.ContainsKey(b.BlockName))
        {
            CurrentBlocks[b.BlockName] = b;
            return;
        }
        CurrentBlocks.Add(b.BlockName, b);
        Blocks++;
    }

    public Block GetBlock(string blockName)
    {
        if (CurrentBlocks.ContainsKey(blockName))
        {
            return CurrentBlocks[blockName];
        }
        return null;
    }

}

public class BELRENEXFlowchartExtension : MonoBehaviour
{

    /// <summary>
    /// Let other components follow a parse: ConversionStarted fires before the first row,
    /// ConvertRowStart fires with each raw row, and ConversionEnded fires after the last row.
    /// </summary>
    public delegate void ConversionStartHandler();
    public event ConversionStartHandler ConversionStarted;

    public delegate void ConvertRowStartHandler(string row);
    public event ConvertRowStartHandler ConvertRowStart;

    public delegate void ConversionEndHandler();
    public event ConversionEndHandler ConversionEnded;

    public TextAsset assignedScene;

    Flowchart flowchart;

    private ConverterInfo converterInfo;

    private void OnEnable()
    {
    }



    private void OnDisable()
    {
    }

    /// <summary>
    /// Unsubscribes itself before playback, so the subscription made by one ParseFlowchart call
    /// triggers at most one playback.
    /// </summary>
    private void BELRENEXFlowchartExtension_ConversionEnded()
    {
        ConversionEnded -= BELRENEXFlowchartExtension_ConversionEnded;
        UnityEngine.Debug.Log("Playing scene");
        StartCoroutine(PlayDelayed());
    }

    IEnumerator PlayDelayed()
    {
        // Waits one frame before fetching the Flowchart and starting the scene, so playback begins
        // after the parse call has returned.
        yield return 0;
        flowchart = GetComponent<Flowchart>();

        if (assignedScene != null)
            UnityEngine.Debug.Log("Done parsing file " + assignedScene.name);
        VNManager.Instance.CachePortraits(flowchart);
        VNManager.Instance.StartVNScene(flowchart);
    }

    public bool ParseFlowchart(TextAsset flowchartFile)
    {
        assignedScene = flowchartFile;
        ConversionEnded += BELRENEXFlowchartExtension_ConversionEnded;

        return ParseSceneFile();


    }

    public bool ParseSceneFile()
    {
        if (flowchart == null)
        {
            flowchart = GetComponent<Flowchart>();
        }
        converterInfo = new ConverterInfo();
        converterInfo.InitData(flowchart);
        // Splitting on '\n' alone leaves a trailing '\r' on each line of a CRLF file; only the
        // switch in ProcessRow trims the keyword.
        string[] rows = assignedScene.text.Split('\n');
        bool success = true;
        try
        {
            // An exception stops the remaining rows, is logged and becomes a false result.
            // ConversionEnded then does not fire, so no scene is played.
            ProcessRows(rows);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError("Error Parsing: " + e.ToString());
            success = false;
        }
        return success;
    }

    public bool ParseFlowchartString(string flowchartFile)
    {
        ConversionEnded += BELRENEXFlowchartExtension_ConversionEnded;

        return ParseSceneFileString(flowchartFile);


    }

    public bool ParseSceneFileString(string flowchartFile)
    {
        if (flowchart == null)
        {
            flowchart = GetComponent<Flowchart>();
        }
        converterInfo = new ConverterInfo();
        converterInfo.InitData(flowchart);
        string[] rows = flowchartFile.Split('\n');
        bool success = true;
        try
        {
            ProcessRows(rows);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError("Error Parsing: " + e.ToString());
            success = false;
        }
        return success;
    }

    private void ProcessRows(string[] rows)
    {
        if (ConversionStarted != null)
        {
            ConversionStarted();
        }

        for (int i = 0; i < rows.Length; i++)
        {
            ProcessRow(rows[i]);
        }

        if (ConversionEnded != null)
        {
            ConversionEnded();
        }
    }

    private void ProcessRow(string row)
    {
        if (ConvertRowStart != null)
        {
            ConvertRowStart(row);
        }

        // An empty line splits into one empty column. It matches none of the switch keywords, but
        // it still flushes a pending question.
        string[] col = row.Split('\t');

        UnityEngine.Debug.Log("Parsing " + row);

        // A question waits for its choices: the first later row whose untrimmed first column is
        // not "choice" emits QuestionRow before that row is handled.
        if (converterInfo.HasFloatingQuestion)
        {
            if (col[0] != "choice")
            {
                converterInfo.HasFloatingQuestion = false;
                BELRENEXCommandConverter.CreateSayCommand(ref converterInfo, converterInfo.QuestionRow);

            }
        }


        // Commands registered in VNDataManager take precedence over the keywords below and are
        // looked up with the untrimmed first column.
        if (DataContainerBase<VNDataManager>.Instance.VN_CommandsDictionary.ContainsKey(col[0]))
        {
            string keyCommand = col[0];

            BELRENEXExtensionParseCallHelper.CallGenericCreateCommand(DataContainerBase<VNDataManager>.Instance.VN_CommandsDictionary[keyCommand], ref converterInfo, col);
        }
        else
        {

            string col0 = col[0].Trim();
            // Every keyword except createBlock needs a current block; such rows before the first
            // createBlock are skipped without a log.
            switch (col0)
            {
                case "createBlock":
                    // The returned block receives all following rows until the next createBlock.
                    converterInfo.CurrentBlock = BELRENEXCommandConverter.CreateBlock(ref converterInfo, col);
                    break;
                case "choice":
                    if (converterInfo.CurrentBlock != null)
                    {
                        BELRENEXCommandConverter.CreateChoiceCommand(ref converterInfo, col);
                    }
                    break;
                case "portrait":
                    if (converterInfo.CurrentBlock != null)
                    {
                        BELRENEXCommandConverter.CreatePortraitCommand(ref converterInfo, col);
                    }
                    break;
                case "call":
                    if (converterInfo.CurrentBlock != null)
                    {
                        BELRENEXCommandConverter.CreateCallCommand(ref converterInfo, col);
                    }
                    break;
                case "if":
                    if (converterInfo.CurrentBlock != null)
                    {
                        BELRENEXCommandConverter.CreateIfCommand(ref converterInfo, col);
                    }
                    break;
                case "else":
                    if (converterInfo.CurrentBlock != null)
                    {
                        BELRENEXCommandConverter.CreateElseCommand(ref converterInfo, col);
                    }
                    break;
                case "elseIf":
                    UnityEngine.Debug.Log("Else if found nano");
                    if (converterInfo.CurrentBlock != null)
                    {
                        BELRENEXCommandConverter.CreateElIfCommand(ref converterInfo, col);
                    }
                    break;
                case "question":
                    if (converterInfo.CurrentBlock != null)
                    {
                        BELRENEXCommandConverter.CreateQuestionCommand(ref converterInfo, col);
                    }
                    break;
                case "endScene":

                    if (converterInfo.CurrentBlock != null)
                    {
                        BELRENEXCommandConverter.CreateEndCommand(ref converterInfo, col);
                    }
                    break;
            }
        }
    }
}
