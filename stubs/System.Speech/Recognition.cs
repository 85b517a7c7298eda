// Stand-in for System.Speech.Recognition (Windows speech recogniser; Mono has none).
// Only the members the program calls (MainForm.button2_Click). The "default audio device" is a text
// file of spoken phrases, one per line: the file named by the environment variable
// DASHCAM_SPEECH_INPUT, else speech.txt beside the program. A line that matches a phrase of a loaded
// grammar raises SpeechRecognized; anything else is not recognised, as noise would not be.
using System.Globalization;

namespace System.Speech.Recognition
{
    public enum RecognizeMode
    {
        Single,
        Multiple
    }

    public class Choices
    {
        internal readonly List<string> Phrases = new List<string>();

        public Choices(params string[] phrases)
        {
            Phrases.AddRange(phrases);
        }
    }

    public class GrammarBuilder
    {
        internal readonly List<string> Phrases = new List<string>();

        public void Append(Choices alternateChoices)
        {
            Phrases.AddRange(alternateChoices.Phrases);
        }
    }

    public class Grammar
    {
        internal readonly List<string> Phrases;

        public Grammar(GrammarBuilder builder)
        {
            Phrases = new List<string>(builder.Phrases);
        }
    }

    public class RecognitionResult
    {
        internal RecognitionResult(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public class SpeechRecognizedEventArgs : EventArgs
    {
        internal SpeechRecognizedEventArgs(RecognitionResult result)
        {
            Result = result;
        }

        public RecognitionResult Result { get; }
    }

    public class SpeechRecognitionEngine
    {
        private readonly List<Grammar> grammars = new List<Grammar>();
        private string inputPath;

        // The input is text, so the culture changes nothing.
        public SpeechRecognitionEngine(CultureInfo culture)
        {
        }

        public event EventHandler<SpeechRecognizedEventArgs> SpeechRecognized;

        public void LoadGrammar(Grammar grammar)
        {
            grammars.Add(grammar);
        }

        public void SetInputToDefaultAudioDevice()
        {
            inputPath = Environment.GetEnvironmentVariable("DASHCAM_SPEECH_INPUT");
            if (string.IsNullOrEmpty(inputPath))
                inputPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "speech.txt");
        }

        public void RecognizeAsync(RecognizeMode mode)
        {
            if (inputPath == null)
                throw new InvalidOperationException("No audio input set.");
            string path = inputPath;
            Task.Run(() =>
            {
                if (!File.Exists(path)) return;
                foreach (string line in File.ReadAllLines(path))
                {
                    string heard = line.Trim();
                    if (!grammars.Any(g => g.Phrases.Contains(heard))) continue;
                    SpeechRecognized?.Invoke(this, new SpeechRecognizedEventArgs(new RecognitionResult(heard)));
                    if (mode == RecognizeMode.Single) break;
                }
            });
        }
    }
}
