using System;
using System.Collections;
using System.Collections.Generic;
using Fungus;
using UnityEngine;

[System.Serializable]
public class ConverterInfo
{
    public Flowchart flowchart;
    public int Blocks;
    public Block CurrentBlock;
    public Dictionary<string, Block> CurrentBlocks = new Dictionary<string, Block>();
    public bool HasFloatingQuestion;
    public string[] QuestionRow = new string[1];
    private int commandCount;
    private float yD = 50;


    public T AddCommandToCurrentBlock<T>() where T : Command
    {
        return AddCommandToBlock< T >(CurrentBlock);
    }

    public T AddCommandToBlock<T>(Block b) where T : Command
    {
        commandCount++;

        T newCommand = b.gameObject.AddComponent<T>();

        b.GetFlowchart().AddSelectedCommand(newCommand);

        newCommand.OnCommandAdded(b);

        b.CommandList.Add(newCommand);

        newCommand.ParentBlock = b;

        newCommand.ItemId = commandCount;

        newCommand.CommandIndex = b.CommandList.Count - 1;

        return newCommand;
    }
    public bool BlockExists(string blockName)
    {
        return CurrentBlocks.ContainsKey(blockName);
    }
    public void InitData(Flowchart _flowchart)
    {
        flowchart = _flowchart;

        Blocks = 0;
        CurrentBlock = null;
        CurrentBlocks.Clear();
    }

    public Block CreateBlockInFlowchart(string blockName)
    {
        Vector2 v = new Vector2(50, Blocks * yD);
        Block b = null;
        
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
