// Stand-in for LumenWorks' CsvReader (not available here): reads a CSV record by record, fields by header name or index, parsing with the CsvHelper package.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace LumenWorks.Framework.IO.Csv
{
    /// <summary>
    /// LumenWorks' defaults: ',' separates fields, '"' quotes them, lines starting with '#' are
    /// comments, empty lines are skipped, unquoted fields are trimmed, header names are matched
    /// without regard to case. An empty cell reads as "". An unknown header name throws
    /// ArgumentException; a record with fewer fields than the first (header) row throws
    /// MissingFieldCsvException; one with more throws MalformedCsvException.
    /// </summary>
    public class CsvReader : IDisposable
    {
        readonly CsvHelper.CsvParser parser;

        readonly bool hasHeaders;

        bool initialized;

        string[] headers = new string[0];

        readonly Dictionary<string, int> headerIndexes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        int fieldCount;

        string[] pending;

        string[] record;

        bool disposed;

        public CsvReader(TextReader reader, bool hasHeaders)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            this.hasHeaders = hasHeaders;
            CsvHelper.Configuration.CsvConfiguration config = new CsvHelper.Configuration.CsvConfiguration(CultureInfo.InvariantCulture)
            {
                HasHeaderRecord = hasHeaders,
                Delimiter = ",",
                Quote = '"',
                AllowComments = true,
                Comment = '#',
                IgnoreBlankLines = true,
                TrimOptions = CsvHelper.Configuration.TrimOptions.Trim
            };
            parser = new CsvHelper.CsvParser(reader, config, true);
        }

        /// <summary>Moves to the next record; false at the end of the data.</summary>
        public bool ReadNextRecord()
        {
            CheckDisposed();
            EnsureInitialized();
            string[] next;
            if (pending != null)
            {
                next = pending;
                pending = null;
            }
            else if (parser.Read())
            {
                next = parser.Record;
            }
            else
            {
                record = null;
                return false;
            }

            if (next.Length > fieldCount)
            {
                throw new MalformedCsvException("Record " + parser.Row + " has " + next.Length + " fields, expected " + fieldCount + ".");
            }
            if (next.Length < fieldCount)
            {
                throw new MissingFieldCsvException("Record " + parser.Row + " has " + next.Length + " fields, expected " + fieldCount + ".");
            }
            record = next;
            return true;
        }

        /// <summary>The field at that index of the current record.</summary>
        private string this[int field]
        {
            get
            {
                CheckDisposed();
                if (record == null)
                {
                    throw new InvalidOperationException("There is no current record: call ReadNextRecord first.");
                }
                if (field < 0 || field >= fieldCount)
                {
                    throw new ArgumentOutOfRangeException("field", field, "Field index must be between 0 and " + (fieldCount - 1) + ".");
                }
                return record[field];
            }
        }

        /// <summary>The field under that header in the current record.</summary>
        public string this[string field]
        {
            get
            {
                if (!hasHeaders)
                {
                    throw new InvalidOperationException("This CSV has no headers.");
                }
                if (field == null)
                {
                    throw new ArgumentNullException("field");
                }
                EnsureInitialized();
                int index;
                if (!headerIndexes.TryGetValue(field, out index))
                {
                    throw new ArgumentException("'" + field + "' field header not found.", "field");
                }
                return this[index];
            }
        }

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                parser.Dispose();
            }
        }

        void EnsureInitialized()
        {
            if (initialized)
            {
                return;
            }
            CheckDisposed();
            initialized = true;
            if (!parser.Read())
            {
                fieldCount = 0;
                return;
            }
            if (hasHeaders)
            {
                headers = parser.Record;
                for (int i = 0; i < headers.Length; i++)
                {
                    if (headerIndexes.ContainsKey(headers[i]))
                    {
                        throw new ArgumentException("The header '" + headers[i] + "' appears more than once.");
                    }
                    headerIndexes.Add(headers[i], i);
                }
                fieldCount = headers.Length;
            }
            else
            {
                pending = parser.Record;
                fieldCount = pending.Length;
            }
        }

        void CheckDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("CsvReader");
            }
        }
    }

    /// <summary>Thrown for CSV data that cannot be read as records of the expected shape.</summary>
    internal class MalformedCsvException : Exception
    {
        internal MalformedCsvException(string message) : base(message)
        {
        }
    }

    /// <summary>Thrown for a record that has fewer fields than the header row.</summary>
    internal class MissingFieldCsvException : MalformedCsvException
    {
        internal MissingFieldCsvException(string message) : base(message)
        {
        }
    }
}
