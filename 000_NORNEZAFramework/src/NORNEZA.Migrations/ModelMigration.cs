/*
 * Builds the schema by asking EF Core's model differ to compare the MigrationContext model with an
 * empty database: Up creates everything the model holds and Down removes it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;

namespace NORNEZA.Migrations
{
    /// <summary>
    /// 由模型生成的迁移：建立所有实体的表
    /// </summary>
    [DbContext(typeof(MigrationContext))]
    [Migration("20190101000000_Model")]
    public class ModelMigration : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
            => migrationBuilder.Operations.AddRange(Differences(up: true));

        protected override void Down(MigrationBuilder migrationBuilder)
            => migrationBuilder.Operations.AddRange(Differences(up: false));

        /// <summary>
        /// 模型与空库之间的差异：up 为建表，否则为删表
        /// </summary>
        private static IReadOnlyList<MigrationOperation> Differences(bool up)
        {
            // The in-memory SQLite context only supplies the design-time model and differ
            // services; no database file is opened.
            using (var context = new MigrationContext("Data Source=:memory:"))
            {
                var model = context.GetService<IDesignTimeModel>().Model.GetRelationalModel();
                var differ = context.GetService<IMigrationsModelDiffer>();
                // A null source stands for an empty database, so the differ returns create
                // operations; swapping the arguments gives drop operations.
                return up ? differ.GetDifferences(null, model) : differ.GetDifferences(model, null);
            }
        }
    }
}
