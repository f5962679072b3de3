/*
 * Drives the CreateDataTable scene through Play to check what it copies to the clipboard and what
 * it logs from a sheet fetch. It also checks that feeding the streaming-asset CSV text straight
 * into MasterData gives the same tables as the main scene's own load. Each new Play clears
 * MasterData's tables and the copy buffer first, so no test inherits another's state.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DataTableSceneTests
{
    [Fact]
    public void CreateDataTableCopiesEveryThirdLine()
    {
        var play = new Play("CreateDataTable");
        // The typed text is seven lines joined by escaped line breaks; only lines three and six
        // are copied, each with a trailing newline, so r7 is dropped.
        play.Do("type r1\\nr2\\nr3\\nr4\\nr5\\nr6\\nr7", "click Create data table");
        Assert.Equal("r3\nr6\n", GUIUtility.systemCopyBuffer);
    }

    [Fact]
    public void CreateHashCopiesTheHashesOfADeckLink()
    {
        var play = new Play("CreateDataTable");
        // Each dot-separated segment after the 3.1 prefix is copied on its own line, in order,
        // with the repeated aB3x0 kept and the query left out.
        play.Do("type https://deck.example/deck/3.1.aB3x0.Qw9zz.aB3x0?lang=ja", "click Create hash");
        Assert.Equal("aB3x0\nQw9zz\naB3x0\n", GUIUtility.systemCopyBuffer);
        // Text with no deck path replaces the previous hashes with an empty buffer.
        play.Do("type deck.3?x", "click Create hash");
        Assert.Equal("", GUIUtility.systemCopyBuffer);
    }

    [Fact]
    public void SheetFetchLogsTheSheetOrTheError()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        var sheet = Path.Combine(folder, "YOUR_SHEET_ID", "Test.csv");
        Directory.CreateDirectory(Path.GetDirectoryName(sheet));
        File.WriteAllText(sheet, "name\nSet 1");
        // The repository root is the base directory cut at its first /tests/; a path without
        // /tests/ makes Substring throw.
        var root = AppContext.BaseDirectory.Substring(0, AppContext.BaseDirectory.IndexOf("/tests/"));
        using var server = Process.Start(new ProcessStartInfo("python3") { ArgumentList = { root + "/stubs/sheet_server.py", folder, "0" }, RedirectStandardOutput = true, RedirectStandardError = true });
        var output = Console.Out;
        try
        {
            // The stub prints its port as its first output line, and the request host is set from
            // it before the scene is created.
            Environment.SetEnvironmentVariable("UNITY_WEB_REQUEST_HOST", "http://127.0.0.1:" + server.StandardOutput.ReadLine());
            var play = new Play("CreateDataTable");
            var log = new StringWriter();
            // Console is captured only after the scene starts, so the log holds just the fetch
            // output; the finally block restores it.
            Console.SetOut(log);
            play.Do("key a");
            Assert.Contains("name\nSet 1", log.ToString());
            // With the sheet file gone, the second fetch logs a 404, appended to the same log
            // after the first sheet text.
            File.Delete(sheet);
            play.Do("key a");
            Assert.Contains("HTTP/1.1 404", log.ToString());
        }
        finally
        {
            Console.SetOut(output);
            // The stub process is killed even when an assertion fails.
            server.Kill();
        }
    }

    [Fact]
    public void SheetTextReadsAsTheLoaderReadsTheFiles()
    {
        // The main scene fills the tables with the program's own load, which the snapshot records.
        new Play();
        var loaded = Snapshot();
        Play.ClearTables();
        MasterData.AddCardData(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "CardDataTable.csv")));
        MasterData.AddPackNames(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "PackDataTable.csv")));
        Assert.Equal(loaded, Snapshot());
    }

    private static string Snapshot()
    {
        var cards = (IList)typeof(MasterData).GetField("cardDataList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // One line per card, then the pack names, so the comparison also checks order.
        return string.Join("\n", cards.Cast<CardData>().Select(c => $"{c.PackId},{c.ClassId},{c.Kind},{c.Rarity},{c.Cost},{c.Name},{c.Hash},{c.Id},{c.IsResurgent}")
            .Concat(MasterData.PackNameList));
    }
}
