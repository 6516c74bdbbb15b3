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
        {
            using (var context = new MigrationContext("Data Source=:memory:"))
            {
                var model = context.GetService<IDesignTimeModel>().Model.GetRelationalModel();
                migrationBuilder.Operations.AddRange(context.GetService<IMigrationsModelDiffer>().GetDifferences(null, model));
            }
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            using (var context = new MigrationContext("Data Source=:memory:"))
            {
                var model = context.GetService<IDesignTimeModel>().Model.GetRelationalModel();
                migrationBuilder.Operations.AddRange(context.GetService<IMigrationsModelDiffer>().GetDifferences(model, null));
            }
        }
    }
}
