// Stand-in for the ink runtime, which no registry here serves. It reads plain ink lines rather than
// compiled JSON: text lines with their #tags (on the line or on lines just above it), "~ name(arg)"
// calls to bound external functions, EXTERNAL and // comment lines (skipped), and "-> END" or
// "-> DONE", which end the story.
using System;
using System.Collections.Generic;

namespace Ink.Runtime
{
    public class Story
    {
        private class Item
        {
            public string text, call, argument;
            public List<string> tags;
        }

        private readonly List<Item> items = new List<Item>();
        private readonly Dictionary<string, Action<object>> functions = new Dictionary<string, Action<object>>();
        private int next;

        public Story(string source)
        {
            var tags = new List<string>();
            foreach (string raw in source.Split('\n'))
            {
                string line = raw.Trim();
                if (line == "-> END" || line == "-> DONE")
                {
                    break;
                }
                if (line == "" || line.StartsWith("//") || line.StartsWith("EXTERNAL"))
                {
                    continue;
                }
                if (line.StartsWith("~"))
                {
                    int open = line.IndexOf('(');
                    items.Add(new Item { call = line.Substring(1, open - 1).Trim(), argument = line.Substring(open + 1, line.LastIndexOf(')') - open - 1).Trim() });
                    continue;
                }
                string[] parts = line.Split('#');
                for (int i = 1; i < parts.Length; i++)
                {
                    tags.Add(parts[i].Trim());
                }
                if (parts[0].Trim() != "")
                {
                    items.Add(new Item { text = parts[0].Trim(), tags = tags });
                    tags = new List<string>();
                }
            }
        }

        public List<string> currentTags { get; private set; } = new List<string>();

        public bool canContinue => next < items.Count;

        /// <summary>
        /// Runs the calls up to the next line and returns that line with "\n", or "" when only
        /// calls were left.
        /// </summary>
        public string Continue()
        {
            currentTags = new List<string>();
            while (next < items.Count)
            {
                Item item = items[next++];
                if (item.call == null)
                {
                    currentTags = item.tags;
                    return item.text + "\n";
                }
                if (!functions.TryGetValue(item.call, out Action<object> function))
                {
                    throw new InvalidOperationException("Missing function binding for external '" + item.call + "'");
                }
                function(Argument(item.argument));
            }
            // Called with nothing left, this stub returns an empty string, unlike ink, which
            // throws when Continue is called while canContinue is false.
            return "";
        }

        public string ContinueMaximally()
        {
            string text = "";
            while (canContinue)
            {
                text += Continue();
            }
            return text;
        }

        private static object Argument(string value)
        {
            if (value.StartsWith("\""))
            {
                return value.Trim('"');
            }
            if (bool.TryParse(value, out bool flag))
            {
                return flag;
            }
            // Only quoted strings, true or false, and whole numbers are read here; a decimal
            // argument such as 1.5 makes int.Parse throw, unlike ink, which passes floats to bound
            // functions.
            return int.Parse(value);
        }

        public void BindExternalFunction<T>(string funcName, Action<T> function)
        {
            if (functions.ContainsKey(funcName))
            {
                throw new InvalidOperationException("Function '" + funcName + "' has already been bound.");
            }
            functions[funcName] = argument => function((T)Convert.ChangeType(argument, typeof(T)));
        }

        public void UnbindExternalFunction(string funcName)
        {
            if (!functions.Remove(funcName))
            {
                throw new InvalidOperationException("Function '" + funcName + "' has not been bound.");
            }
        }
    }
}
