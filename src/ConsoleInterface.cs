/// <summary>
/// A console command: the word that calls it, and what it does with the arguments typed after it.
/// Process returns false when the arguments are not its own.
/// </summary>
public interface ConsoleInterface
{
    string CommandWord { get; }

    bool Process(string[] args);
}
