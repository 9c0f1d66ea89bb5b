/*
 * Translates Entity Framework migration operations into SQLite statements, one per operation and
 * in the order received. Generate first collects every AddForeignKeyOperation of the batch, so Sql
 * can fold each one into the CREATE TABLE of its dependent table; the foreign-key operations
 * themselves then produce nothing. Column renders each column definition, taking its type from
 * StoreType and its default from Literal. Name, Names and Table strip a schema prefix such as dbo.
 * and quote identifiers. History rewrites Entity Framework's migration-history insert as a plain
 * INSERT with literal values.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Dramevan.Repositories.Migrations
{
    /// <summary>
    /// Turns migration operations into SQLite statements (the SQLite provider has no generator of its own).
    /// SQLite cannot add a foreign key to an existing table, so the foreign keys of a table are written into
    /// its CREATE TABLE; those of tables made earlier are left out.
    /// </summary>
    public class SQLiteMigrationSqlGenerator : MigrationSqlGenerator
    {
        /// <summary>
        /// Operations that map to null yield no statement, so the output can be shorter than the
        /// input.
        /// </summary>
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            var operations = migrationOperations.ToList();
            // The foreign keys are gathered before any statement is built because in a migration
            // such as InitialCreate the ForeignKey calls come after the CreateTable they belong
            // to.
            var foreignKeys = operations.OfType<AddForeignKeyOperation>().ToList();
            foreach (var operation in operations)
            {
                var sql = Sql(operation, foreignKeys);
                if (sql != null)
                    yield return new MigrationStatement { Sql = sql, SuppressTransaction = operation is SqlOperation s && s.SuppressTransaction };
            }
        }

        private string Sql(MigrationOperation operation, List<AddForeignKeyOperation> foreignKeys)
        {
            switch (operation)
            {
                case CreateTableOperation create:
                    var lines = create.Columns.Select(c => Column(c, create.PrimaryKey)).ToList();
                    // A single identity key column is written inline by Column, so the table-level
                    // clause is skipped then. Devices gets "Id" INTEGER PRIMARY KEY AUTOINCREMENT.
                    // Simulations, with a Guid key, gets "Id" uniqueidentifier NOT NULL plus
                    // PRIMARY KEY ("Id").
                    var inlinePrimaryKey = create.PrimaryKey != null && create.PrimaryKey.Columns.Count == 1 && create.Columns.Any(c => c.Name == create.PrimaryKey.Columns[0] && c.IsIdentity);
                    if (create.PrimaryKey != null && !inlinePrimaryKey)
                        lines.Add("PRIMARY KEY (" + Names(create.PrimaryKey.Columns) + ")");
                    // Matches on the full table name, e.g. dbo.Recordings. Name drops the schema,
                    // giving FOREIGN KEY ("SimulationId") REFERENCES "Simulations" ("Id") ON
                    // DELETE CASCADE.
                    foreach (var fk in foreignKeys.Where(f => f.DependentTable == create.Name))
                        lines.Add("FOREIGN KEY (" + Names(fk.DependentColumns) + ") REFERENCES " + Name(fk.PrincipalTable) + " (" + Names(fk.PrincipalColumns) + ")" + (fk.CascadeDelete ? " ON DELETE CASCADE" : ""));
                    return "CREATE TABLE " + Name(create.Name) + " (" + string.Join(", ", lines) + ")";
                case AddColumnOperation add:
                    // A null primary key means the column is never written inline as a key and
                    // every non-nullable column gets a DEFAULT. SQLite rejects ADD COLUMN with NOT
                    // NULL and no non-null default.
                    return "ALTER TABLE " + Name(add.Table) + " ADD COLUMN " + Column(add.Column, null);
                case DropColumnOperation dropColumn:
                    return "ALTER TABLE " + Name(dropColumn.Table) + " DROP COLUMN " + Name(dropColumn.Name);
                case DropTableOperation drop:
                    return "DROP TABLE " + Name(drop.Name);
                case CreateIndexOperation index:
                    // The table is prepended because SQLite index names share one namespace:
                    // dbo.Recordings with IX_SimulationId becomes "Recordings_IX_SimulationId".
                    // That keeps the same index name used on several tables distinct.
                    return "CREATE " + (index.IsUnique ? "UNIQUE " : "") + "INDEX " + Name(Table(index.Table) + "_" + index.Name) + " ON " + Name(index.Table) + " (" + Names(index.Columns) + ")";
                case DropIndexOperation dropIndex:
                    // Must build the same name as CreateIndex, or the drop targets an index that
                    // does not exist.
                    return "DROP INDEX " + Name(Table(dropIndex.Table) + "_" + dropIndex.Name);
                case AddForeignKeyOperation _:
                case DropForeignKeyOperation _:
                    // Already written into CREATE TABLE, or never written, so nothing is emitted.
                    return null;
                case SqlOperation sql:
                    return sql.Sql;
                case HistoryOperation history:
                    // All history inserts are joined into one statement text separated by
                    // semicolons.
                    return string.Join(";\n", history.CommandTrees.Select(History));
                default:
                    // Any other operation, for example a rename, stops the migration with this
                    // exception.
                    throw new NotSupportedException("SQLite migrations do not support " + operation.GetType().Name);
            }
        }

        // The migration history rows: values made by Entity Framework itself, written as SQL literals.
        private static string History(DbModificationCommandTree tree)
        {
            var insert = tree as DbInsertCommandTree;
            // Updates or deletes of history rows are not translated and throw here.
            if (insert == null)
                throw new NotSupportedException("SQLite migrations only insert history rows.");
            var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
            // The casts assume the target is a table scan, each property a column and each value a
            // constant. Any other tree shape throws InvalidCastException.
            return "INSERT INTO " + Name(((DbScanExpression)insert.Target.Expression).Target.Table) + " ("
                + string.Join(", ", clauses.Select(c => Name(((DbPropertyExpression)c.Property).Property.Name))) + ") VALUES ("
                + string.Join(", ", clauses.Select(c => Literal(((DbConstantExpression)c.Value).Value))) + ")";
        }

        private static string Literal(object value)
        {
            if (value == null) return "NULL";
            // Bytes become a hex blob literal: {0x1F, 0xA0} gives X'1FA0'.
            if (value is byte[] bytes) return "X'" + BitConverter.ToString(bytes).Replace("-", "") + "'";
            if (value is bool flag) return flag ? "1" : "0";
            // Numbers and text use the invariant culture, and single quotes are doubled: O'Brien
            // becomes 'O''Brien'.
            return "'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
        }

        private static string Column(ColumnModel column, AddPrimaryKeyOperation primaryKey)
        {
            var sql = new StringBuilder(Name(column.Name)).Append(' ');
            // Only a lone key column that is also an identity becomes SQLite's auto-incrementing
            // row id.
            if (column.IsIdentity && primaryKey != null && primaryKey.Columns.Count == 1 && primaryKey.Columns[0] == column.Name)
                return sql.Append("INTEGER PRIMARY KEY AUTOINCREMENT").ToString();
            // An explicit StoreType from the migration wins over the mapping by primitive kind.
            sql.Append(column.StoreType ?? StoreType(column.Type));
            if (column.IsNullable == false) sql.Append(" NOT NULL");
            // A non-nullable column with no default of its own gets the CLR type's default, unless
            // it is a Guid, Binary or key column. DateTime gets the fixed text shown, because
            // Literal would write the invariant form 01/01/0001 00:00:00.
            if (column.DefaultValue != null) sql.Append(" DEFAULT ").Append(Literal(column.DefaultValue));
            else if (column.IsNullable == false && column.Type != PrimitiveTypeKind.Guid && column.Type != PrimitiveTypeKind.Binary && (primaryKey == null || !primaryKey.Columns.Contains(column.Name)))
                sql.Append(" DEFAULT ").Append(column.ClrDefaultValue is DateTime ? "'0001-01-01 00:00:00'" : Literal(column.ClrDefaultValue));
            return sql.ToString();
        }

        // Declared types that System.Data.SQLite reads back as the same CLR types.
        private static string StoreType(PrimitiveTypeKind type)
        {
            // Any kind not listed, including String, becomes nvarchar.
            switch (type)
            {
                case PrimitiveTypeKind.Guid: return "uniqueidentifier";
                case PrimitiveTypeKind.Boolean: return "bit";
                case PrimitiveTypeKind.Byte: return "tinyint";
                case PrimitiveTypeKind.Int16: return "smallint";
                case PrimitiveTypeKind.Int32: return "int";
                case PrimitiveTypeKind.Int64: return "bigint";
                case PrimitiveTypeKind.Double: return "float";
                case PrimitiveTypeKind.Single: return "real";
                case PrimitiveTypeKind.Decimal: return "decimal";
                case PrimitiveTypeKind.DateTime: return "datetime";
                case PrimitiveTypeKind.Time: return "time";
                case PrimitiveTypeKind.Binary: return "blob";
                default: return "nvarchar";
            }
        }

        /// <summary>
        /// Keeps what follows the first dot: dbo.Files gives Files. A name without a dot is
        /// returned whole, since IndexOf gives -1 and Substring(0) copies it.
        /// </summary>
        private static string Table(string name) => name.Substring(name.IndexOf('.') + 1);

        private static string Name(string name) => "\"" + Table(name) + "\"";

        /// <summary>
        /// Quotes each name and joins them with commas, e.g. "Username", "Rolename".
        /// </summary>
        private static string Names(IEnumerable<string> names) => string.Join(", ", names.Select(Name));
    }
}
