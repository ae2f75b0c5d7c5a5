/*
 * Writes two system versions through one repository instance, then reads, filters and deletes them
 * through a second instance opened after the first was disposed.
 */
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Storage.Repository;
using System;
using System.IO;
using Xunit;

namespace Britevex.Diagnostic.Storage.Tests
{
    public class LocalRepositoryTests
    {
        /// <summary>
        /// Creating the folder lets the repository open its database on a machine without the
        /// installer; CreateDirectory does nothing when the folder already exists.
        /// </summary>
        public LocalRepositoryTests()
        {
            // The local database lives in <ProgramFilesX86>\pelvefen, a folder the installer creates.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "pelvefen"));
        }

        [Fact]
        public void SystemVersionLocalRepository_CreatesReadsFiltersAndDeletes()
        {
            Guid systemId = Guid.NewGuid();
            var first = new SystemVersion { ID = Guid.NewGuid(), Active = true, Timestamp = DateTime.Now, SystemId = systemId };
            // The second row gets its own random SystemId, so the filter on systemId must match
            // exactly one row. It also stays in place to show that Delete removes only the ID it
            // is given.
            var second = new SystemVersion { ID = Guid.NewGuid(), Active = true, Timestamp = DateTime.Now, SystemId = Guid.NewGuid() };

            using (var repository = new SystemVersionLocalRepository())
                repository.Create(new System.Collections.Generic.List<SystemVersion> { first, second });

            using (var repository = new SystemVersionLocalRepository())
            {
                Assert.Equal(systemId, repository.Get(first.ID).SystemId);
                Assert.Equal(first.ID, Assert.Single(repository.Where(x => x.SystemId == systemId)).ID);

                repository.Delete(first.ID);
                Assert.Null(repository.Get(first.ID));
                Assert.NotNull(repository.Get(second.ID));
            }
        }
    }
}
