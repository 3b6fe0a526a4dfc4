/*
 * Checks DatabaseActions against its XML file: each test starts from a deleted file and makes
 * changes through one instance. A second instance built afterwards reads the file again, so it
 * sees only what was written to disk. The first test covers the default preferences, insert,
 * update and delete, and the second covers the refusals for a repeated MAC and for a second active
 * client on one IP.
 */
using System.Data;
using System.IO;
using Xunit;

namespace ZalviRel.Tests
{
    public class DatabaseActionsTests
    {
        [Fact]
        public void FreshStartWritesDefaultsAndChangesPersist()
        {
            // Deleting the file first makes the constructor write the defaults, which the next
            // assertion expects to find on disk.
            DatabaseActions database = TestSupport.FreshDatabase();
            Assert.True(File.Exists(TestSupport.DatabaseFile));
            DataRow preferences = database.mPrefDataView.Table.Rows[0];
            Assert.Equal("*.cmp", preferences[(int)PreferenceColumnOrder.BootpFileMask]);
            Assert.Equal("6.6", preferences[(int)PreferenceColumnOrder.ToResetVersion]);

            Assert.Equal(InsertNewClientResult.InsertComplited, database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-00-00-01", "10.1.2.10")));
            Assert.Equal(InsertNewClientResult.InsertComplited, database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-00-00-02", "10.1.2.11", bootFile: "a.cmp")));
            ClientInformation updated = TestSupport.Client("00-90-8f-00-00-01", "10.1.2.12", active: false, iniFile: "b.ini", flashBurn: true);
            Assert.Equal(UpdateClientResult.UpdateComplited, database.Update(updated));
            Assert.Equal(DeleteClientResult.SuccessfullyDeleted, database.Delete("00-90-8f-00-00-02"));

            // A new instance loads the file again, so the checks below see only changes that were
            // saved.
            DatabaseActions reread = new DatabaseActions();
            Assert.Null(reread.SelectByMac("00-90-8f-00-00-02"));
            DataRow row = reread.SelectByMac("00-90-8f-00-00-01");
            Assert.Equal("10.1.2.12", row[(int)ClientColumnOrder.ClientIp]);
            Assert.Equal("b.ini", row[(int)ClientColumnOrder.IniFile]);
            Assert.Equal(true, row[(int)ClientColumnOrder.FlashBurn]);
            Assert.Equal(false, row[(int)ClientColumnOrder.IsActive]);
            // One row is left, because the client inserted as ...02 was deleted again.
            Assert.Single(reread.allClientsDataTable.Rows);
        }

        [Fact]
        public void DuplicateMacAndSecondActiveClientOnAnIpAreRefused()
        {
            DatabaseActions database = TestSupport.FreshDatabase();
            database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-00-00-01", "10.1.2.10"));
            database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-00-00-02", "10.1.2.11"));

            // This MAC differs from an existing one only in letter case and is still refused.
            Assert.Equal(InsertNewClientResult.MacAlreadyExist, database.InsertNewClientsInformation(TestSupport.Client("00-90-8F-00-00-01", "10.1.2.20")));
            Assert.Equal(InsertNewClientResult.ActiveIpAlreadyExist, database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-00-00-03", "10.1.2.10")));
            // An inactive client may share the IP, and may be made active only while the IP is free.
            Assert.Equal(InsertNewClientResult.InsertComplited, database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-00-00-03", "10.1.2.10", active: false)));
            Assert.Equal(UpdateClientResult.ActiveClientIpAlreadyExist, database.Update(TestSupport.Client("00-90-8f-00-00-03", "10.1.2.10")));
            Assert.Equal(UpdateClientResult.ActiveClientIpAlreadyExist, database.Update(TestSupport.Client("00-90-8f-00-00-02", "10.1.2.10")));
        }
    }
}
