/*
 * Snapshots a LINQ to SQL mapping as tables sorted by row type name, each with persistent column
 * names sorted by name, and hashes its binary XML form with MD5. Stable ordering keeps the hash
 * independent of mapping enumeration order.
 */
using System;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Xml.Serialization;
using Helpers.Xml;
using System.Xml;
using System.Security.Cryptography;


namespace Helpers.DatabaseSchema
{
	public struct DatabaseSchema
	{
		public static DatabaseSchema FromDataContext(DataContext db)
		{
			// Tables are ordered by the row class name, not by TableName.
			var tables = db.Mapping.GetTables()
				.OrderBy(t => t.RowType.Name)
				.Select(t => new Table() {
					TableName = t.TableName,
					Columns = columnsOf(t.RowType)
				});
			return new DatabaseSchema() {
				Tables = tables.ToArray()
			};
		}

		public static string DataContextToXml(DataContext db)
		{
			return FromDataContext(db).ToXml();
		}

		static Column[] columnsOf(MetaType metaType)
		{
			return (from m in metaType.DataMembers
					where m.IsPersistent
					orderby m.Name
					select new Column() {
						// Only the member name is recorded, so a change of column type alone
						// leaves the hash unchanged.
						Name = m.Name
					}).ToArray();
		}

		public Table[] Tables;

		public string GetMD5Hash()
		{
			using (var ms = new System.IO.MemoryStream())
			{
				// The hash covers the binary XML encoding, and the result is 32 uppercase hex
				// characters.
				var wr = XmlDictionaryWriter.CreateBinaryWriter(ms);
				this.ToXml(wr);
				wr.Flush();
				var buf = ms.ToArray();

				var md5 = MD5.Create();
				md5.TransformFinalBlock(buf, 0, buf.Length);

				return BitConverter.ToString(md5.Hash).Replace("-", "");
			}
		}
	}

	public class Table
	{
		public string TableName;
		public Column[] Columns;
	}

	public class Column
	{
		public string Name;
	}
}
