// Stand-in for the Android device and host: launches the app, then reads the user's commands from standard input.
namespace Device;

public static class Program
{
    public static int Main()
    {
        using var device = new HeadlessDevice();
        var done = new ManualResetEventSlim();
        device.Quit += done.Set;
        device.Start();
        new Thread(() =>
        {
            string line;
            while (!device.HasQuit && (line = Console.In.ReadLine()) != null) device.Execute(line);
            done.Set();
        }) { IsBackground = true, Name = "stdin" }.Start();
        done.Wait();
        return 0;
    }
}
