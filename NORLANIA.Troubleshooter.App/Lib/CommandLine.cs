namespace NORLANIA.Troubleshooter.Lib;

public static class CommandLine
{
    /// <summary>
    /// Options given as "-name value" pairs on the command line.
    /// </summary>
    public class Arguments
    {
        private readonly string[] args;

        private Arguments(string[] args)
        {
            this.args = args;
        }

        public static Arguments ParseArguments(string[] args) => new Arguments(args);

        /// <summary>
        /// The value after the named option, or default when the option is absent or has no value.
        /// </summary>
        public T Get<T>(string name)
        {
            var index = Array.IndexOf(this.args, name);
            return index >= 0 && index + 1 < this.args.Length ? (T)Convert.ChangeType(this.args[index + 1], typeof(T)) : default;
        }
    }
}
