/*
 * Runs the database migration, exiting 0 on success, otherwise 1.
 */
using PreInstaller.Database;

namespace PreInstaller
{
    static class Program
    {
        static int Main()
        {
            return new DbMigrationHandler().DoMigration() ? 0 : 1;
        }
    }
}
