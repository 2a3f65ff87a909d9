// Stand-in for the game's modified Fungus: the command base class (a component on the flowchart's object that
// its block runs: Execute, OnEnter ... Continue), the If/ElseIf condition base, End, Call, and the data fields
// that commands keep. Written from the game's calls.
using System;
using UnityEngine;

namespace Fungus
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CommandInfoAttribute : Attribute
    {
        public CommandInfoAttribute(string category, string commandName, string helpText)
        {
            Category = category;
            CommandName = commandName;
            HelpText = helpText;
        }

        public string Category { get; private set; }
        public string CommandName { get; private set; }
        public string HelpText { get; private set; }
    }

    public interface ILocalizable { }

    public class Command : MonoBehaviour
    {
        protected int itemId = -1;
        protected int indentLevel;

        public int ItemId { get { return itemId; } set { itemId = value; } }
        public int CommandIndex { get; set; }
        public int IndentLevel { get { return indentLevel; } set { indentLevel = value; } }
        public Block ParentBlock { get; set; }

        /// <summary>Whether the block is running this command now (Continue is ignored otherwise).</summary>
        public bool IsExecuting { get; internal set; }

        public Flowchart GetFlowchart()
        {
            Flowchart flowchart = ParentBlock != null ? ParentBlock.GetFlowchart() : null;
            return flowchart != null ? flowchart : GetComponent<Flowchart>();
        }

        public string GetFlowchartLocalizationId()
        {
            Flowchart flowchart = GetFlowchart();
            return flowchart != null ? flowchart.name : "";
        }

        /// <summary>Runs the command: while the game's VN manager skips, the fork's skip forms, else OnEnter.</summary>
        public virtual void Execute()
        {
            VNManager manager = VNManager.Instance;
            if (manager != null && manager.IsInstantSkip) DoOnInstaSkip();
            else if (manager != null && manager.IsSkipping) DoOnSkip();
            else OnEnter();
        }

        public virtual void OnEnter() { }
        public virtual void OnExit() { }
        public virtual void DoOnSkip() { OnEnter(); }
        public virtual void DoOnInstaSkip() { OnEnter(); }

        public virtual void Continue() { Continue(CommandIndex + 1); }

        /// <summary>Ends this command and has the block go on at the given index.</summary>
        public virtual void Continue(int nextCommandIndex)
        {
            if (!IsExecuting) return;
            IsExecuting = false;
            OnExit();
            if (ParentBlock != null) ParentBlock.JumpTo(nextCommandIndex);
        }

        public virtual void StopParentBlock()
        {
            if (IsExecuting)
            {
                IsExecuting = false;
                OnExit();
            }
            if (ParentBlock != null) ParentBlock.Stop();
        }

        public virtual void OnStopExecuting() { }
        public virtual void OnReset() { }
        public virtual void OnCommandAdded(Block parentBlock) { }
        public virtual bool OpenBlock() { return false; }
        public virtual bool CloseBlock() { return false; }
        public virtual bool HasReference(Variable variable) { return false; }
        public virtual string GetSummary() { return ""; }
        public virtual Color GetButtonColor() { return Color.white; }
        public virtual void SetConfig(CommandVariableBase config) { }
        public virtual void TestAttrPrint() { }
    }

    public enum CompareOperator { Equals, NotEquals, LessThan, GreaterThan, LessThanOrEquals, GreaterThanOrEquals }

    /// <summary>If and ElseIf: a true condition runs the commands below it; a false one goes on at the next
    /// ElseIf, past the next Else, or past the next End at its indent level, or stops the block.</summary>
    public abstract class Condition : Command
    {
        private bool reachedFromFalseCondition;

        protected virtual bool IsElseIf { get { return false; } }

        protected abstract bool EvaluateCondition();

        protected virtual bool HasNeededProperties() { return true; }

        public override bool OpenBlock() { return true; }

        public override void OnEnter()
        {
            bool fromFalseCondition = reachedFromFalseCondition;
            reachedFromFalseCondition = false;
            if (IsElseIf && !fromFalseCondition)
            {
                // The branch above ran to here: go past the end of the chain.
                for (int i = CommandIndex + 1; i < ParentBlock.CommandList.Count; i++)
                {
                    Command end = ParentBlock.CommandList[i];
                    if (end.IndentLevel == IndentLevel && end.CloseBlock() && !end.OpenBlock())
                    {
                        Continue(i + 1);
                        return;
                    }
                }
                StopParentBlock();
                return;
            }

            if (HasNeededProperties() && EvaluateCondition())
            {
                Continue();
                return;
            }

            for (int i = CommandIndex + 1; i < ParentBlock.CommandList.Count; i++)
            {
                Command next = ParentBlock.CommandList[i];
                if (next.IndentLevel != IndentLevel) continue;
                var condition = next as Condition;
                if (condition != null && condition.IsElseIf)
                {
                    condition.reachedFromFalseCondition = true;
                    Continue(i);
                    return;
                }
                if (next.CloseBlock())
                {
                    // An Else: run the commands below it; an End: go on after it.
                    Continue(i + 1);
                    return;
                }
            }
            StopParentBlock();
        }
    }

    /// <summary>Marks the end of an If/Else chain.</summary>
    public class End : Command
    {
        public override void OnEnter() { Continue(); }
        public override bool CloseBlock() { return true; }
    }

    public enum CallMode { Stop }

    /// <summary>Jumps to another block, stopping the one it is in.</summary>
    public class Call : Command
    {
        protected Flowchart targetFlowchart;
        protected Block targetBlock;
        protected int startIndex;
        protected CallMode callMode;

        public string TargetBlockName { get { return targetBlock != null ? targetBlock.BlockName : ""; } }

        public void SetVariables(Flowchart flowchart, Block block, string startLabel, int commandIndex, CallMode mode)
        {
            targetFlowchart = flowchart;
            targetBlock = block;
            startIndex = commandIndex;
            callMode = mode;
        }

        public override void OnEnter()
        {
            if (targetBlock == null)
            {
                Continue();
                return;
            }
            StopParentBlock();
            targetBlock.Execute(startIndex);
        }
    }

    [Serializable]
    public struct StringData
    {
        public string stringVal;

        public StringData(string v) { stringVal = v; }

        public string Value { get { return stringVal; } set { stringVal = value; } }

        public static implicit operator string(StringData data) { return data.stringVal; }
    }

    [Serializable]
    public struct IntegerData
    {
        public int integerVal;

        public IntegerData(int v) { integerVal = v; }

        public int Value { get { return integerVal; } set { integerVal = value; } }

        public static implicit operator int(IntegerData data) { return data.integerVal; }
    }

    [Serializable]
    public struct FloatData
    {
        public float floatVal;

        public FloatData(float v) { floatVal = v; }

        public float Value { get { return floatVal; } set { floatVal = value; } }

        public static implicit operator float(FloatData data) { return data.floatVal; }
    }

    [Serializable]
    public struct GameObjectData
    {
        public GameObject gameObjectVal;

        public GameObjectData(GameObject v) { gameObjectVal = v; }

        public GameObject Value { get { return gameObjectVal; } set { gameObjectVal = value; } }
    }

    [Serializable]
    public struct Vector3Data
    {
        public Vector3 vector3Val;

        public Vector3Data(Vector3 v) { vector3Val = v; }

        public Vector3 Value { get { return vector3Val; } set { vector3Val = value; } }
    }
}
