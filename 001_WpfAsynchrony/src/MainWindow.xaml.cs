/*
 * Downloads nine feed pages, categories 2 through 10, in four ways and runs a prime search without
 * blocking the window. The four ways are one blocking loop, a chain of completion callbacks, a
 * sequential await loop, and overlapping downloads awaited together. Each download path appends
 * every page that arrives to its own StringBuilder, writes progress or errors to tbStatus, skips a
 * failed feed and then shows the total length in characters. The CPU-bound handler moves to the
 * thread pool for the search and back to the dispatcher to report.
 */
namespace WpfAsynchrony
{
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

public partial class MainWindow : Window
{
    /// <summary>
    /// The {0} placeholder takes the category number, 2 through 10.
    /// </summary>
    private const string Feed = "http://www.codeproject.com/webservices/articlerss.aspx?cat={0}";

    public MainWindow()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Downloads run one at a time because each completion handler starts the next call with i + 1.
    /// The chain ends when i passes 10: the button starts it at 2, so the call with i = 11 shows
    /// the total.
    /// </summary>
    public void AsynchronousCallServerTraditional(StringBuilder builder, int i)
    {
        if (i > 10)
        {
            MessageBox.Show(string.Format("Downloaded Successfully!!! Total Size : {0} chars.", builder.Length));
        }
        else
        {
            this.tbStatus.Text = string.Format("Calling Server [{0}]..... ", i);
            WebClient client = new WebClient();
            client.DownloadStringCompleted += delegate (object o, DownloadStringCompletedEventArgs e)
            {
                // Each call creates its own client, so the handler disposes it once its single
                // download has finished.
                client.Dispose();
                if (e.Error == null)
                {
                    builder.Append(e.Result);
                }
                else
                {
                    this.tbStatus.Text = string.Format("Error Occurred -- {0} for call :{1}, Trying next", e.Error.Message, i);
                }
                // The next call runs after both success and error, so a failed feed is skipped and
                // does not end the chain.
                this.AsynchronousCallServerTraditional(builder, i + 1);
            };
            string uri = string.Format(Feed, i);
            client.DownloadStringAsync(new Uri(uri));
        }
    }

    /// <summary>
    /// One client is reused because each await finishes before the next download starts. The catch
    /// is inside the loop, so a failure at the await skips only that feed.
    /// </summary>
    public async Task AsynchronousCallServerModernAsync()
    {
        WebClient webClient = new WebClient();
        StringBuilder builder = new StringBuilder();

        for (int i = 2; i <= 10; i++)
        {
            try
            {
                this.tbStatus.Text = string.Format("Calling Server [{0}]..... ", i);
                string uri = string.Format(Feed, i);
                string result = await webClient.DownloadStringTaskAsync(new Uri(uri));
                builder.Append(result);
            }
            catch (Exception ex)
            {
                this.tbStatus.Text = string.Format("Error Occurred -- {0} for call :{1}, Trying next", ex.Message, i);
            }
        }
        webClient.Dispose();
        MessageBox.Show(string.Format("Downloaded Successfully!!! Total Size : {0} chars.", builder.Length));

    }

    public async Task AsynchronousCallServerModernParallelAsync()
    {
        List<Task<string>> list = new List<Task<string>>();
        StringBuilder builder = new StringBuilder();

        for (int i = 2; i <= 10; i++)
        { 
            using (WebClient webClient = new WebClient())
            {
                // This try only covers starting the download. Failures of the download itself
                // surface later at WhenAll.
                try
                {
                    this.tbStatus.Text = string.Format("Calling Server [{0}]..... ", i);
                    string uri = string.Format(Feed, i);
                    Task<string> task = webClient.DownloadStringTaskAsync(new Uri(uri));
                    list.Add(task);
                }
                catch (Exception ex)
                {
                    this.tbStatus.Text = string.Format("Error Occurred -- {0} for call :{1}, Trying next", ex.Message, i);
                }
            }
        }

        // The list keeps feed order, so the text is appended in feed order 2 to 10 even though the
        // downloads overlap. A failed feed is skipped, as in the sequential download.
        try
        {
            // WhenAll throws if any task failed, but only after every task has finished, so each
            // task's status is final afterwards.
            await TaskEx.WhenAll(list);
        }
        catch (Exception ex)
        {
            this.tbStatus.Text = string.Format("Error Occurred -- {0}, skipping the failed feeds", ex.Message);
        }
        foreach (Task<string> task in list)
        {
            // Faulted and canceled tasks are skipped. Result is read only from completed tasks, so
            // it never waits.
            if (task.Status == TaskStatus.RanToCompletion)
            {
                builder.Append(task.Result);
            }
        }
        MessageBox.Show(string.Format("Downloaded Successfully!!! Total Size : {0} chars.", builder.Length));
    }

    private async void btnaSyncPres_Click(object sender, RoutedEventArgs e)
    {
        await this.AsynchronousCallServerModernAsync();
    }

    private async void btnaSyncPresParallel_Click(object sender, RoutedEventArgs e)
    {
        await this.AsynchronousCallServerModernParallelAsync();
    }

    private void btnaSyncPrev_Click(object sender, RoutedEventArgs e)
    {
        StringBuilder builder = new StringBuilder();
        this.AsynchronousCallServerTraditional(builder, 2);
    }

    private async void btnGoCPUBound_Click(object sender, RoutedEventArgs e)
    {
        // A plain SynchronizationContext posts work to the thread pool, so the search after this
        // await runs off the UI thread and the window stays responsive.
        await new SynchronizationContext().SwitchTo();

        long numPrime = this.DoCpuIntensiveWork();

        // The handler returns to the dispatcher thread before it shows the result.
        await Application.Current.Dispatcher.SwitchTo();

        MessageBox.Show(string.Format("Largest Prime number : {0}", numPrime));
    }

    private void btnSync_Click(object sender, RoutedEventArgs e)
    {
        this.SynchronousCallServer();
    }

    /// <summary>
    /// Uses trial division. The divisor climbs from 2 until it divides the number, and it ends
    /// equal to the number only when no smaller divisor exists. For example, 9 stops at 3, while 7
    /// reaches 7 and is kept, so the last prime found is the largest.
    /// </summary>
    public long DoCpuIntensiveWork()
    {
        long number = 2L;
        long largestPrime = 0L;
        // The search stops at 100000, which takes a few seconds.
        while (number <= 100000L)
        {
            long divisor = 2L;
            while (divisor < number)
            {
                if (number % divisor == 0L)
                {
                    break;
                }
                divisor += 1L;
            }
            if (number == divisor)
            {
                largestPrime = number;
            }
            number += 1L;
        }
        return largestPrime;
    }

    /// <summary>
    /// Runs on the UI thread and blocks it for all nine downloads, so the status text set inside
    /// the loop cannot be redrawn until the method returns.
    /// </summary>
    public void SynchronousCallServer()
    {
        WebClient client = new WebClient();
        StringBuilder builder = new StringBuilder();

        for (int i = 2; i <= 10; i++)
        {
            try
            {
                this.tbStatus.Text = string.Format("Calling Server [{0}]..... ", i);
                string uri = string.Format(Feed, i);
                string result = client.DownloadString(new Uri(uri));
                builder.Append(result);
            }
            catch (Exception ex)
            {
                this.tbStatus.Text = string.Format("Error Occurred -- {0} for call :{1}, Trying next", ex.Message, i);
            }
        }
        MessageBox.Show(string.Format("Downloaded Successfully!!! Total Size : {0} chars.", builder.Length));
    }
}
}
