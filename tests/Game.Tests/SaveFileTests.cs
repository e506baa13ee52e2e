/*
 * Checks how DataService writes and reads its save file: values come back after an encrypted save,
 * a file that cannot be decrypted leaves the values already in memory, and a save made during a
 * background save waits for it. The first two tests use the real encrypted file IO on a fresh data
 * folder. The third gives DataService a slow IO that counts overlapping writes and changes to the
 * table during a write.
 */
using System.Collections;
using System.IO;
using net.fendenor.mobile.evliya;
using UnityEngine;
using Xunit;

public class SaveFileTests {
    static DataService NewDataService() {
        // Each call builds a separate service, so loading proves the data came from disk and not
        // from memory.
        return new DataService { fileIO = new EncryptedFileIO { encryption = new TripleDesEncryption() } };
    }

    [Fact]
    public void SavedValuesComeBackEncrypted() {
        string dir = TestGame.Fresh();
        DataService saved = NewDataService();
        saved.SetValue("gold_dsk", 1234);
        saved.Save();

        byte[] bytes = File.ReadAllBytes(Path.Combine(dir, "CelebiData.dat"));
        // The saved bytes are not a plain binary-serialized table, so BinaryFormatter rejects
        // them.
        Assert.Throws<System.Runtime.Serialization.SerializationException>(() => Deserialize(bytes));
        DataService loaded = NewDataService();
        loaded.Load();
        Assert.Equal(1234, loaded.GetValue("gold_dsk"));
    }

    [Fact]
    public void AFileThatCannotBeDecryptedLoadsNothingAndKeepsTheValues() {
        string dir = TestGame.Fresh();
        string path = Path.Combine(dir, "CelebiData.dat");
        // These are sixteen arbitrary bytes, two 8-byte blocks, which the decryption cannot turn
        // back into a table.
        File.WriteAllBytes(path, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 });

        Assert.Null(new EncryptedFileIO { encryption = new TripleDesEncryption() }.Load(path));
        DataService dataService = NewDataService();
        dataService.SetValue("potion_dsk", 7);
        // A failed load must not clear a value that was set earlier.
        dataService.Load();
        Assert.Equal(7, dataService.GetValue("potion_dsk"));
    }

    /// <summary>Writes slowly, noting overlapping writes and changes to the table while it writes.</summary>
    class SlowFileIO : IFileIO {
        public readonly System.Threading.ManualResetEvent writing = new System.Threading.ManualResetEvent(false);
        public int writers, overlaps, changedWhileWriting;
        public void Save(string filePath, object data) {
            // If the counter goes past 1 after the increment, another Save was already inside, so
            // the two writes overlapped.
            if (System.Threading.Interlocked.Increment(ref writers) > 1) overlaps++;
            int count = ((Hashtable)data).Count;
            // Tells the test that a write is under way, so it can act during the 200 ms sleep.
            writing.Set();
            System.Threading.Thread.Sleep(200);
            // A different entry count after the sleep means the table changed while it was being
            // written.
            if (((Hashtable)data).Count != count) changedWhileWriting++;
            System.Threading.Interlocked.Decrement(ref writers);
        }
        public void Save(string filePath, object data, bool encrypt) { Save(filePath, data); }
        public object Load(string filePath) { return null; }
        public object Load(string filePath, bool encrypt) { return null; }
    }

    [Fact]
    public void AValueSetOrASaveDuringABackgroundSaveWaitsForIt() {
        TestGame.Fresh();
        var fileIO = new SlowFileIO();
        var dataService = new DataService { fileIO = fileIO };
        dataService.SaveAsync();
        // Waits until the background write has started, so the SetValue and Save below land inside
        // it.
        fileIO.writing.WaitOne();
        dataService.SetValue("gold_dsk", 1);
        dataService.Save();
        Assert.Equal(0, fileIO.changedWhileWriting);
        Assert.Equal(0, fileIO.overlaps);
    }

    static object Deserialize(byte[] bytes) {
#pragma warning disable SYSLIB0011
        // The obsolete-API warning is turned off only for this call.
        return new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(new MemoryStream(bytes));
#pragma warning restore SYSLIB0011
    }
}
