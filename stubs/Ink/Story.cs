// Stand-in for ink's C# runtime (Ink.Runtime): Story and Choice hand every call on to inkjs, inkle's
// runtime for compiled ink JSON, run by node from ink.js beside this file; the story logic is ink's own.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace Ink.Runtime
{
    public class Story
    {
        static Process node;
        readonly int id;

        public Story(string jsonString)
        {
            id = Call("new", jsonString).GetInt32();
            variablesState = new VariablesState(this);
        }

        public bool canContinue => Call("canContinue").GetBoolean();
        public List<string> currentTags => Call("tags").EnumerateArray().Select(t => t.GetString()).ToList();
        public List<Choice> currentChoices => Call("choices").EnumerateArray().Select(c => new Choice { text = c.GetString() }).ToList();
        public VariablesState variablesState { get; }

        public string Continue() => Call("continue").GetString();
        public void ChooseChoiceIndex(int choiceIdx) => Call("choose", choiceIdx);
        public void ChoosePathString(string path) => Call("path", path);

        internal JsonElement Call(string op, object arg = null, object value = null)
        {
            lock (typeof(Story))
            {
                if (node == null || node.HasExited)
                {
                    string dir = typeof(Story).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "InkDir").Value;
                    var start = new ProcessStartInfo("node", $"\"{dir}/ink.js\"")
                    {
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true,
                        StandardInputEncoding = new UTF8Encoding(false),
                        StandardOutputEncoding = Encoding.UTF8,
                    };
                    node = Process.Start(start);
                }
                node.StandardInput.WriteLine(JsonSerializer.Serialize(new { story = id, op, arg, value }));
                var answer = JsonDocument.Parse(node.StandardOutput.ReadLine()).RootElement;
                if (answer.GetProperty("error").ValueKind == JsonValueKind.String)
                    throw new Exception(answer.GetProperty("error").GetString());
                return answer.GetProperty("value").Clone();
            }
        }
    }

    public class Choice
    {
        public string text;
    }

    /// <summary>Values come back typed as ink's runtime gives them: int for whole numbers, bool, float, string.</summary>
    public class VariablesState
    {
        readonly Story story;

        internal VariablesState(Story story) => this.story = story;

        public object this[string variableName]
        {
            get
            {
                var v = story.Call("get", variableName);
                switch (v.ValueKind)
                {
                    case JsonValueKind.Number: return v.TryGetInt32(out int i) ? i : (object)v.GetSingle();
                    case JsonValueKind.True: return true;
                    case JsonValueKind.False: return false;
                    case JsonValueKind.String: return v.GetString();
                    default: return null;
                }
            }
            set => story.Call("set", variableName, value);
        }
    }
}
