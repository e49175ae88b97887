/*
 * Pairs one CommandAttribute with a string array of arguments; a default instance holds null in
 * both fields.
 */
namespace CUDLR
{
    internal struct QueuedCommand
    {
        public CommandAttribute command;
        public string[] args;
    }
}
