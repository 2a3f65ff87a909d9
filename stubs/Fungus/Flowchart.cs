// Stand-in for the game's modified Fungus: the flowchart, its blocks (components on the flowchart's object,
// each running its command list in order), the block start signal, the message event handler, and the
// flowchart's variables with their {$key} substitution. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Fungus
{
    public class Flowchart : MonoBehaviour
    {
        private static readonly Regex variableKey = new Regex(@"\{\$(\w+)\}");

        /// <summary>Adds a new block to this flowchart's object.</summary>
        public Block CreateBlock(Vector2 position)
        {
            return gameObject.AddComponent<Block>();
        }

        // The selection is the editor's: nothing to keep at run time.
        public void AddSelectedBlock(Block block) { }
        public void AddSelectedCommand(Command command) { }

        public Block FindBlock(string blockName)
        {
            return GetComponents<Block>().FirstOrDefault(b => b.BlockName == blockName);
        }

        public List<Block> GetExecutingBlocks()
        {
            return GetComponents<Block>().Where(b => b.IsExecuting()).ToList();
        }

        public void StopAllBlocks()
        {
            foreach (Block block in GetExecutingBlocks()) block.Stop();
        }

        /// <summary>Starts the blocks whose MessageReceived handler listens for this message.</summary>
        public void SendFungusMessage(string messageName)
        {
            foreach (MessageReceived handler in GetComponents<MessageReceived>()) handler.OnSendFungusMessage(messageName);
        }

        public T GetVariable<T>(string key)
        {
            Variable variable = GetComponents<Variable>().FirstOrDefault(v => v.Key == key);
            return variable != null && variable.Value is T ? (T)variable.Value : default(T);
        }

        /// <summary>Keeps an integer, float, string or boolean value under the key.</summary>
        public void SetVariable<T>(string key, T value)
        {
            Variable variable = GetComponents<Variable>().FirstOrDefault(v => v.Key == key);
            if (variable == null)
            {
                variable = gameObject.AddComponent<Variable>();
                variable.Key = key;
            }
            variable.Value = value;
        }

        /// <summary>Replaces each {$key} of this flowchart's variables with its value, and {$mcName} (which the
        /// game writes in its lines and character names, and sets nowhere) with the squire's name.</summary>
        public string SubstituteVariables(string input)
        {
            if (string.IsNullOrEmpty(input)) return input;
            Variable[] variables = GetComponents<Variable>();
            return variableKey.Replace(input, m =>
            {
                Variable variable = variables.FirstOrDefault(v => v.Key == m.Groups[1].Value);
                if (variable != null) return Convert.ToString(variable.Value, System.Globalization.CultureInfo.InvariantCulture);
                PlayerDataContainer player = DataContainerBase<PlayerDataContainer>.Instance;
                return m.Groups[1].Value == "mcName" && player != null ? player.SquireName : m.Value;
            });
        }
    }

    /// <summary>A flowchart variable: a value kept under a key.</summary>
    public class Variable : MonoBehaviour
    {
        public string Key { get; set; }
        public object Value { get; set; }
    }

    /// <summary>Substitutes the variables of every flowchart in the scene.</summary>
    public class StringSubstituter
    {
        public string SubstituteStrings(string input)
        {
            foreach (Flowchart flowchart in UnityEngine.Object.FindObjectsOfType<Flowchart>()) input = flowchart.SubstituteVariables(input);
            return input;
        }
    }

    public static class BlockSignals
    {
        public delegate void BlockStartHandler(Block block);

        public static event BlockStartHandler OnBlockStart;

        internal static void DoBlockStart(Block block)
        {
            if (OnBlockStart != null) OnBlockStart(block);
        }
    }

    /// <summary>A list of commands run in order: each command's Execute, and the next one when it continues,
    /// at once or later (when the callback it waits on comes).</summary>
    public class Block : MonoBehaviour
    {
        private bool executing;
        private bool stepping;
        private int nextIndex = -1;
        private Command previousActiveCommand;

        public string BlockName { get; set; } = "New Block";
        public List<Command> CommandList { get; private set; } = new List<Command>();
        public Command ActiveCommand { get; private set; }
        public EventHandler _EventHandler { get; set; }

        /// <summary>The script line that creates a block of this name.</summary>
        public static string BuildCommand(string blockName)
        {
            return "createBlock\t" + blockName;
        }

        public Flowchart GetFlowchart() { return GetComponent<Flowchart>(); }

        public bool IsExecuting() { return executing; }

        public Type GetPreviousActiveCommandType()
        {
            return previousActiveCommand != null ? previousActiveCommand.GetType() : null;
        }

        /// <summary>Runs the commands from the given index; false if the block is already running.</summary>
        public bool Execute(int commandIndex = 0)
        {
            if (executing)
            {
                Debug.LogWarning(BlockName + " is already executing");
                return false;
            }
            executing = true;
            ActiveCommand = null;
            previousActiveCommand = null;
            UpdateIndentLevels();
            BlockSignals.DoBlockStart(this);
            JumpTo(commandIndex);
            return true;
        }

        /// <summary>Stops the block; the command running is told so.</summary>
        public void Stop()
        {
            executing = false;
            nextIndex = -1;
            Command active = ActiveCommand;
            ActiveCommand = null;
            if (active != null && active.IsExecuting)
            {
                active.IsExecuting = false;
                active.OnStopExecuting();
            }
        }

        /// <summary>Goes on at the given command. A command that continues while it is entered is followed
        /// by the loop below rather than by a deeper call.</summary>
        internal void JumpTo(int index)
        {
            if (!executing) return;
            nextIndex = index;
            if (stepping) return;
            stepping = true;
            try
            {
                while (executing && nextIndex >= 0)
                {
                    int i = nextIndex;
                    nextIndex = -1;
                    if (i >= CommandList.Count)
                    {
                        executing = false;
                        ActiveCommand = null;
                        break;
                    }
                    Command command = CommandList[i];
                    if (ActiveCommand != null) previousActiveCommand = ActiveCommand;
                    ActiveCommand = command;
                    command.IsExecuting = true;
                    command.Execute();
                }
            }
            finally
            {
                stepping = false;
            }
        }

        /// <summary>Indents each command below the ones that open a block (If, Else) until one closes it.</summary>
        private void UpdateIndentLevels()
        {
            int indent = 0;
            foreach (Command command in CommandList)
            {
                if (command.CloseBlock()) indent = Math.Max(0, indent - 1);
                command.IndentLevel = indent;
                if (command.OpenBlock()) indent++;
            }
        }
    }

    public class EventHandler : MonoBehaviour
    {
        public Block ParentBlock { get; set; }

        public virtual bool ExecuteBlock()
        {
            return ParentBlock != null && ParentBlock.Execute();
        }
    }

    /// <summary>Starts its block when the flowchart is sent its message.</summary>
    public class MessageReceived : EventHandler
    {
        protected string message = "";

        public void SetMessage(string messageName) { message = messageName; }

        public void OnSendFungusMessage(string messageName)
        {
            if (messageName == message) ExecuteBlock();
        }
    }
}
