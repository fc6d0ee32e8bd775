/*
 * Turns one fiscal-document XML fragment into typed fields. A "C" child yields a sale, return,
 * currency-exchange or cash in/out document with its lines, discounts and text lines, and a "Z"
 * child yields a Z-report. The constructor blanks control characters, reads the first element and
 * runs parse once, which is the only code that fills the private-set properties. Description and
 * PrintScript switch on DocType to build a display title or a print command, and PrintScript
 * throws when the type or the needed number is unknown.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace SC.ELDAVO
{
    class xmlitem
    {
        /// <summary>
        /// Root element of the document, kept so Raw and ToString return it as XML text.
        /// </summary>
        readonly XElement dat;
        public string Raw { get { return dat.ToString(); } }
        public long? CheckNumber { get; private set; }
        public DateTime? DateTime { get; private set; }
        public decimal? Sum { get; private set; }
        /// <summary>
        /// These arrays stay null when their document kind or its elements are absent.
        /// </summary>
        public check_item[] items;
        public zitem[] zitems;
        public fxitem[] fxitems;
        public xmlitem(string xml)
        {
            // Every character below a space, including tab, CR and LF, becomes a space, which
            // keeps the text readable as XML.
            if(xml.Any(c => c < ' ')) fix_bad_xml(ref xml);
            using(var ms = new StringReader(xml))
            {
                // Fragment conformance accepts input without an XML declaration; MoveToContent
                // skips to the first element, and only that element is read.
                var st = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
                using(var reader = XmlReader.Create(ms, st))
                {
                    reader.MoveToContent();
                    dat = (XElement)XNode.ReadFrom(reader);
                    parse();
                }
            }
        }
        /// <summary>
        /// Characters are replaced one for one, so the string keeps its length.
        /// </summary>
        static void fix_bad_xml(ref string xml)
        {
            var arr = xml.ToCharArray();
            for(int i = 0; i < arr.Length; i++)
                if(arr[i] < ' ') arr[i] = ' ';
            xml = new string(arr);
        }
        public ТипДокумента? DocType { get; private set; }
        void parse()
        {
            var cheque_element = dat.Element("C");
            if(cheque_element != null)
            {
                // T is required on the C element, and its integer may be a value the enum does not
                // define; Description handles that case.
                DocType = (ТипДокумента)int.Parse(cheque_element.Attribute("T").Value, NumberStyles.None, CultureInfo.InvariantCulture);
                var E_element = cheque_element.Element("E");
                if(E_element != null)
                {
                    var numberAttr = E_element.Attribute("NO");
                    var tsAttr = E_element.Attribute("TS");
                    var smAttr = E_element.Attribute("SM");
                    // NO, TS and SM on E are each optional; TS must be exactly fourteen digits,
                    // from year to second.
                    var number = numberAttr == null ? (int?)null : int.Parse(numberAttr.Value, NumberStyles.None, CultureInfo.InvariantCulture);
                    var timestamp = tsAttr == null ? (DateTime?)null : System.DateTime.ParseExact(tsAttr.Value, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                    // SM is in hundredths, so "9950" gives 99.50.
                    var sm = smAttr == null ? (decimal?)null : (long.Parse(smAttr.Value, NumberStyles.None, CultureInfo.InvariantCulture) * 0.01M);
                    CheckNumber = number;
                    DateTime = timestamp;
                    Sum = sm;
                }
                var InsertCommand = cheque_element.Element("I");
                var WithdrawCommand = cheque_element.Element("O");
                if(InsertCommand != null || WithdrawCommand != null)
                {
                    DocType = (InsertCommand != null) ? ТипДокумента.Внесение_наличных : ТипДокумента.Изъятие_наличных;
                    var SMattr = (InsertCommand ?? WithdrawCommand).Attribute("SM");
                    Sum = (SMattr == null) ? (decimal?)null : (long.Parse(SMattr.Value, NumberStyles.None, CultureInfo.InvariantCulture) * 0.01M);
                }

                var t = cheque_element.AttributeAsInt("T", zero_as_empty: false);
                switch((ТипДокумента?)t)
                {
                    case ТипДокумента.Чек_реализации:
                    case ТипДокумента.Чек_возврата:
                        {
                            var itms = cheque_element.Elements()
                                .Where(e => e.Name == "P" || e.Name == "PP")
                                .Select(e => new check_item(e))
                                .ToArray();
                            // With no P or PP lines, items stays null and discount elements are
                            // not examined.
                            if(!itms.Any()) break;
                            items = itms;
                            // D and S elements without NI are skipped; the query runs lazily
                            // inside the foreach below.
                            var ds = cheque_element.Elements().Where(d => d.Name == "D" || d.Name == "S")
                                .Select(d => new { d, NI = d.Attribute("NI") })
                                .Where(a => a.NI != null)
                                .Select(a => new { a, idx = int.Parse(a.NI.Value, NumberStyles.None, CultureInfo.InvariantCulture) })
                                .Select(a => new { idx = a.idx, element = a.a.d });
                            foreach(var d in ds)
                            {
                                // When line indexes repeat, only the first matching line gets the
                                // discount, and a discount whose NI matches no line is dropped.
                                var item = items.FirstOrDefault(a => a.Index == d.idx);
                                if(item != null)
                                    item.AddDiscount(d.element);
                            }
                            break;
                        }
                    case ТипДокумента.Чек_обмена_валюты:
                    case ТипДокумента.Чек_подведения_итогов_операций_обмена_валюты:
                        {
                            // Only P children become currency-exchange lines, and fxitems stays
                            // null when there are none.
                            var fx = cheque_element.Elements("P").Select(p => new { p, fx = new fxitem(p) }).Select(a => a.fx);
                            if(fx.Any())
                                fxitems = fx.ToArray();
                            break;
                        }
                }
                // Set whenever C exists, as an empty array when there are no L elements; without C
                // it stays null.
                text_lines = cheque_element.Elements("L").Select(a => a.Value).ToArray();

            }
            // Z is checked after C, so a document holding both ends up typed as a Z-report.
            var zReport = dat.Element("Z");
            if(zReport != null)
            {
                DocType = ТипДокумента.Zотчёт;
                var attr = zReport.Attribute("NO");
                ZNumber = attr == null ? (int?)null : int.Parse(attr.Value, NumberStyles.None, CultureInfo.InvariantCulture);
                zitems = zitem.parse(zReport);
            }

            // A root-level TS is used only when the E element gave no timestamp.
            if(DateTime == null)
            {
                var TS = dat.Element("TS");
                if(TS != null)
                    DateTime = System.DateTime.ParseExact(TS.Value, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }

        }

        public int? ZNumber { get; private set; }
        public string Description
        {
            get
            {
                switch(DocType)
                {
                    case ТипДокумента.Чек_реализации:
                    case ТипДокумента.Чек_обмена_валюты:
                    case ТипДокумента.Чек_подведения_итогов_операций_обмена_валюты:
                        {
                            // A missing CheckNumber concatenates as nothing, giving a title with
                            // no number.
                            return "Чек №" + CheckNumber;
                        }
                    case ТипДокумента.Чек_возврата:
                        {
                            return "Чек №{0} (возврат)".FormatWith(CheckNumber);
                        }
                    case ТипДокумента.Служебный_документ:
                        {
                            return "Служ.док." + (CheckNumber.HasValue ? (" №" + CheckNumber) : "");
                        }
                    case ТипДокумента.Zотчёт:
                        {
                            return "Z-отчёт №" + ZNumber;
                        }
                    case ТипДокумента.Внесение_наличных: return "Внесение наличных";
                    case ТипДокумента.Изъятие_наличных: return "Изъятие наличных";
                    default:
                        {
                            if(DocType == null)
                                return "";
                            // Defined enum values are shown by name with underscores as spaces,
                            // and undefined ones by their number in parentheses.
                            if(((ТипДокумента[])Enum.GetValues(typeof(ТипДокумента))).Contains(DocType.Value))
                                return DocType.ToString().Replace('_', ' ');
                            return "Неизвестный документ ({0})".FormatWith((int)DocType);
                        }
                }
            }
        }
        public override string ToString()
        {
            return dat.ToString();
        }
        internal string PrintScript
        {
            get
            {
                // The number is zero-padded to ten digits and followed by a kind digit: 1 receipts,
                // 2 Z-reports, 3 other documents; e.g. check 42 gives "PCNS00000000421". A document
                // without its number isn't printed.
                string pcns(long? number, int kind)
                {
                    if(number == null)
                        throw new InvalidOperationException("Документ '{0}' не может быть распечатан: неизвестен номер документа".FormatWith(DocType.ToString().Replace('_', ' ')));
                    return string.Format("PCNS{0:D10}{1}", number, kind);
                }
                switch(DocType)
                {
                    case ТипДокумента.Чек_реализации:
                    case ТипДокумента.Чек_возврата:
                    case ТипДокумента.Чек_обмена_валюты:
                    case ТипДокумента.Чек_подведения_итогов_операций_обмена_валюты:
                        {
                            return pcns(CheckNumber, 1);
                        }
                    case ТипДокумента.Zотчёт:
                        {
                            return pcns(ZNumber, 2);
                        }
                    // For cash in and cash out, CheckNumber can come only from the E element's NO,
                    // so a document without it throws here.
                    case ТипДокумента.Изъятие_наличных:
                    case ТипДокумента.Внесение_наличных:
                    case ТипДокумента.Служебный_документ:
                        {
                            return pcns(CheckNumber, 3);
                        }
                    default:
                        {
                            // A missing type and an unlisted type both throw, with different
                            // messages.
                            if(DocType == null)
                                throw new InvalidOperationException("Документ не может быть распечатан (неизвестный тип документа)");
                            throw new InvalidOperationException("Документ '{0}' не может быть распечатан".FormatWith(DocType.ToString().Replace('_', ' ')));
                        }
                }
            }
        }
        /// <summary>
        /// Plain text of each L element under C, in document order.
        /// </summary>
        public String[] text_lines { get; private set; }
    }
}
