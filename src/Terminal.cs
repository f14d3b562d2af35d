/*
 * Runs one external program at a time on a background thread and gathers its results for callers
 * that poll. Standard output arrives line by line through SortOutputHandler on another thread and
 * is joined under outputLock. Standard error is read in one piece once the stream closes, or holds
 * the message from a failed start. Callers set or pass directory, fileName and arguments, call
 * Run, then watch isRunningProcess and read output and error.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Threading;

public class Terminal {

    public string output {
        // Returns a snapshot string; empty before any output line arrives.
        get { lock(outputLock) { return _output != null ? _output.ToString() : string.Empty; } }
    }

    public string error {
        get { return _error; }
    }

    public bool isRunningProcess {
        // Only the thread is tracked, so this turns false once the process has exited and been
        // disposed, or once a start has failed.
        get { return (processThread != null) ? processThread.IsAlive : false; }
    }

    private Thread processThread;

    public string directory;
    public string fileName;
    public string arguments;

    // process dependent output data
    private StringBuilder _output;
    // The output handler appends on a thread-pool thread while callers read.
    private readonly object outputLock = new object();
    private string _error;

    /// <summary>
    /// A second Run while the thread is alive is refused with a warning.
    /// </summary>
    public void Run() {
        if(isRunningProcess) {
            UnityEngine.Debug.LogWarning("Ternimal: a process is already running.");
            return;
        }

        processThread = new Thread(ProcessThread);
        processThread.Start();
    }

    public void Run(string directory, string fileName, string arguments) {
        this.directory = directory;
        this.fileName = fileName;
        this.arguments = arguments;

        Run();
    }

    private void ProcessThread() {
        Process process = new Process();
        process.StartInfo.WorkingDirectory = directory;
        process.StartInfo.FileName = fileName;
        process.StartInfo.Arguments = arguments;
        // Redirecting the standard streams requires UseShellExecute to be off.
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.RedirectStandardError = true;
        process.StartInfo.CreateNoWindow = true;
        process.OutputDataReceived += SortOutputHandler;
        
        try {
            process.Start();
        } catch (Exception e) {
            Console.WriteLine("Terminal: PROCESS FAIL! \n" + e);
            // Console output may not reach the Unity log; the error tells the caller.
            _error = e.Message;
            process.Dispose();
            return;
        }
        
        // Standard output is read asynchronously while this thread blocks reading standard error,
        // so neither redirected pipe is left unread.
        process.BeginOutputReadLine();
        _error = process.StandardError.ReadToEnd();
        process.WaitForExit();
        process.Dispose();
    }   

    private void SortOutputHandler(object sendingProcess, DataReceivedEventArgs outLine) {
        // The handler runs on a thread-pool thread, so it holds the lock that the reader takes.
        lock(outputLock) {
            // Created lazily and never cleared, so output from later runs is appended after
            // earlier output.
            if(_output == null) _output = new StringBuilder(string.Empty);
            // Data is null at end of stream; empty lines are dropped too, and a newline goes only
            // between kept lines.
            if(!String.IsNullOrEmpty(outLine.Data)) {
                if(_output.Length != 0) _output.Append(Environment.NewLine);
                _output.Append(outLine.Data);
            }
        }
    }

    public static string FormatSpaces(string input) {
        // Escapes each space with a backslash, so my file becomes my\ file.
        return input.Replace(" ", "\\ ");
    }
}
