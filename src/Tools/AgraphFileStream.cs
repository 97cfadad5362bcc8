/*
 * Serializes a drawing's typed values, lines, links and unions to a binary stream and back, and
 * exchanges bare line geometry with DXF text. Callers queue values with the add methods before
 * SaveToDisk, or call LoadFromDisk or LoadLinesFromDXF first and then take values back with the
 * get methods in the order they were added, since each get removes the oldest entry of its type.
 * Links refer to lines by two ids and unions by a list of ids. A get on an empty queue returns a
 * fallback and marks the read corrupt, which readSucessfull reports afterwards.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using Agraph.Canvas;

namespace Agraph.Tools
{
    public class AgraphFileStream
    {
        private Stream fileStream;
        private FileInfo fileInfo;
        /// <summary>
        /// Signature written first by SaveToDisk; LoadFromDisk accepts a file only when its first
        /// four bytes read back as this same Int32.
        /// </summary>
        private int IdTag = 2047253697;
        /// <summary>
        /// Written into the header on save; LoadFromDisk replaces it with the file's value, which
        /// then chooses the line, link and union layout to read.
        /// </summary>
        private double version = 1.2;
        /// <summary>
        /// Each list works as a first-in, first-out queue of one type: save writes the whole list,
        /// and load appends to it without clearing.
        /// </summary>
        private ArrayList bools = new ArrayList();
        private ArrayList ints = new ArrayList();
        private ArrayList doubles = new ArrayList();
        private ArrayList lines = new ArrayList();
        /// <summary>
        /// Filled from each line's getLinks during SaveToDisk, or by LoadFromDisk, rather than
        /// directly by callers.
        /// </summary>
        private ArrayList links = new ArrayList();
        private ArrayList unions = new ArrayList();
        private ArrayList strings = new ArrayList();
        private bool fileHeaderCorrect = false;
        /// <summary>
        /// Set by any get on an empty queue and never cleared, so one short read keeps
        /// readSucessfull false for the life of this object.
        /// </summary>
        private bool readCorrupt = false;
        /// <summary>
        /// Next id for lines that carry none, meaning lines from files of version 1 or lower and
        /// every DXF line; each load restarts it at 1.
        /// </summary>
        private uint lineSerial = 1;

        /// <summary>
        /// Holds the caller's stream without opening or closing it; the FileInfo only supplies
        /// FileName.
        /// </summary>
        public AgraphFileStream(FileInfo info, Stream file)
        {
            fileInfo = info;
            fileStream = file;
        }

        //returns the filename with its path, so a drawing saves where it was read from
        public string FileName()
        {
            return fileInfo.FullName;
        }

        //returns true if the agraph-filestandard was recognized
        public bool FileSupported()
        {
            return fileHeaderCorrect;
        }

        //returns the file-format version
        public double Version()
        {
            return version;
        }

        //returns true if no read ran out of data; it is asked after every value has been read,
        //and a stream that holds no data runs out on its first read
        public bool readSucessfull()
        {
            if (readCorrupt)
                return false;
            return true;
        }

        public void addBool(bool b)
        {
            bools.Add(b);
        }

        /// <summary>
        /// Returns the oldest queued bool; Remove drops the first equal entry, which is the one at
        /// index 0. An empty queue yields false and marks the read corrupt.
        /// </summary>
        public bool getBool()
        {
            if (bools.Count > 0)
            {
                bool b = (bool) bools[0];
                bools.Remove(b);
                return b;
            }
            readCorrupt = true;
            return false;
        }

        public void addInt(int i)
        {
            ints.Add(i);
        }

        /// <summary>
        /// Same queue rule as getBool; an empty queue yields 1, not 0, and marks the read corrupt.
        /// </summary>
        public int getInt()
        {
            if (ints.Count > 0)
            {
                int i = (int) ints[0];
                ints.Remove(i);
                return i;
            }
            readCorrupt = true;
            return 1;
        }

        public void addDouble(double d)
        {
            doubles.Add(d);
        }

        /// <summary>
        /// Same queue rule; an empty queue yields 1.0 and marks the read corrupt.
        /// </summary>
        public double getDouble()
        {
            if (doubles.Count > 0)
            {
                double d = (double) doubles[0];
                doubles.Remove(d);
                return d;
            }
            readCorrupt = true;
            return 1;
        }


        public void addString(string s)
        {
            strings.Add(s);
        }

        /// <summary>
        /// Same queue rule; an empty queue yields String.Empty and marks the read corrupt.
        /// </summary>
        public string getString()
        {
            if (strings.Count > 0)
            {
                string s = (string) strings[0];
                strings.Remove(s);
                return s;
            }
            readCorrupt = true;
            return String.Empty;
        }

        //adds an AgraphLine to the stream
        public void addAgraphLine(AgraphLine line)
        {
            lines.Add(line);
        }

        //returns an AgraphLine from the stream
        public AgraphLine getAgraphLine()
        {
            if (lines.Count > 0)
            {
                AgraphLine line = (AgraphLine) lines[0];
                lines.Remove(line);
                return line;
            }
            // An empty queue yields null, so a caller must check the result or readSucessfull
            // before using it.
            readCorrupt = true;
            return null;
        }

        //adds an AgraphLink to the stream
        private void addAgraphLink(AgraphLink link)
        {
            // Contains skips a link already collected, so a link returned by several lines'
            // getLinks is written once.
            if (!links.Contains(link))
                links.Add(link);
        }

        //returns all AgraphLinks from the stream
        public ArrayList getAgraphLinks()
        {
            // Returns the list itself, so changes a caller makes are seen by this object.
            return links;
        }

        //adds an AgraphUnion to the stream
        public void addAgraphUnion(AgraphUnion union)
        {
            unions.Add(union);
        }

        //returns an AgraphUnion from the stream
        public AgraphUnion getAgraphUnion()
        {
            if (unions.Count > 0)
            {
                AgraphUnion union = (AgraphUnion) unions[0];
                unions.Remove(union);
                return union;
            }
            readCorrupt = true;
            return null;
        }

        //saves all datatypes to disk
        public void SaveToDisk()
        {
            // The writer is flushed but not disposed, leaving the caller's stream open. Sections
            // follow the fixed order LoadFromDisk reads back: signature, version, then
            // count-prefixed ints, doubles, bools, strings, lines, the root index, links and
            // unions.
            BinaryWriter streamWriter = new BinaryWriter(fileStream);
            streamWriter.Write(IdTag);
            streamWriter.Write(version);
            //save ints
            streamWriter.Write(ints.Count);
            foreach (int i in ints)
            {
                streamWriter.Write(i);
            }
            //save doubles
            streamWriter.Write(doubles.Count);
            foreach (double d in doubles)
            {
                streamWriter.Write(d);
            }
            //save bools
            streamWriter.Write(bools.Count);
            foreach (bool b in bools)
            {
                streamWriter.Write(b);
            }
            //save strings
            streamWriter.Write(strings.Count);
            foreach (string s in strings)
            {
                streamWriter.Write(s);
            }
            //save lines
            streamWriter.Write(lines.Count);
            // Index of the last line flagged IsRoot, or -1 when no line is.
            int rootLine = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                AgraphLine line = (AgraphLine) lines[i];
                if (line.IsRoot)
                {
                    rootLine = i;
                }
                // Each line record is four doubles for the two original points, the id as Int32,
                // three colour bytes and the splitter flag, the layout LoadFromDisk expects for
                // versions above 1.1.
                double d = line.getOriginalFirstPoint().X;
                streamWriter.Write(d);
                d = line.getOriginalFirstPoint().Y;
                streamWriter.Write(d);
                d = line.getOriginalSecondPoint().X;
                streamWriter.Write(d);
                d = line.getOriginalSecondPoint().Y;
                streamWriter.Write(d);
                streamWriter.Write((int) line.getId());
                // Color components are bytes, so each Write puts one byte.
                streamWriter.Write(line.CustomColor.R);
                streamWriter.Write(line.CustomColor.G);
                streamWriter.Write(line.CustomColor.B);
                streamWriter.Write(line.Splitter);
                // Links are gathered while lines are written, so the link section holds every link
                // reached from a saved line plus any already in the list.
                ArrayList l = line.getLinks();
                foreach (AgraphLink link in l)
                {
                    addAgraphLink(link);
                }
            }
            //save rootline
            streamWriter.Write(rootLine);
            //save links
            streamWriter.Write(links.Count);
            for (int i = 0; i < links.Count; i++)
            {
                AgraphLink link = (AgraphLink) links[i];
                // Ids are uint in memory but written as Int32; LoadFromDisk casts them back to
                // uint.
                streamWriter.Write((int) link.getFirstId());
                streamWriter.Write((int) link.getSecondId());
                streamWriter.Write(link.Connected);
            }
            //save unions
            streamWriter.Write(unions.Count);
            for (int i = 0; i < unions.Count; i++)
            {
                AgraphUnion union = (AgraphUnion) unions[i];
                // Each union is written as its id count, the ids, then three colour bytes.
                ArrayList l = union.getIds();
                streamWriter.Write(l.Count);
                foreach (uint j in l)
                {
                    streamWriter.Write((int) j);
                }
                streamWriter.Write(union.UnionColor.R);
                streamWriter.Write(union.UnionColor.G);
                streamWriter.Write(union.UnionColor.B);
            }

            streamWriter.Flush();
        }

        //loads datatypes from disk
        public void LoadFromDisk()
        {
            // Old-format lines are numbered from 1 on every load; the queues are not cleared, so
            // loaded entries follow any already present.
            lineSerial = 1;
            int signature = 0;
            int count = 0;
            BinaryReader streamReader = new BinaryReader(fileStream);
            // A stream shorter than the header makes BinaryReader throw EndOfStreamException here
            // instead of setting readCorrupt.
            signature = streamReader.ReadInt32();
            if (signature == IdTag)
                fileHeaderCorrect = true;
            else
                fileHeaderCorrect = false;
            // Read even when the signature fails, so Version then reports whatever double follows.
            version = streamReader.ReadDouble();
            // Nothing more is read from an unrecognized file, and every queue stays as it was.
            if (fileHeaderCorrect)
            {
                count = streamReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    ints.Add(streamReader.ReadInt32());
                }
                count = streamReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    doubles.Add(streamReader.ReadDouble());
                }
                count = streamReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    bools.Add(streamReader.ReadBoolean());
                }
                count = streamReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    strings.Add(streamReader.ReadString());
                }
                count = streamReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // Points are stored as doubles and narrowed to float for PointF.
                    float x1 = (float) streamReader.ReadDouble();
                    float y1 = (float) streamReader.ReadDouble();
                    PointF p1 = new PointF(x1, y1);
                    float x2 = (float) streamReader.ReadDouble();
                    float y2 = (float) streamReader.ReadDouble();
                    PointF p2 = new PointF(x2, y2);
                    if (version > 1)
                    {
                        if (version > 1.1)
                        {
                            AgraphLine tline = new AgraphLine(p1, p2, (uint) streamReader.ReadInt32(), 1);
                            // C# evaluates arguments left to right, so the three ReadByte calls
                            // take R, G and B in the order they were saved.
                            tline.CustomColor = Color.FromArgb(streamReader.ReadByte(), streamReader.ReadByte(),
                                streamReader.ReadByte());
                            tline.Splitter = streamReader.ReadBoolean();
                            lines.Add(tline);
                        }
                        else
                        {
                            AgraphLine tline = new AgraphLine(p1, p2, (uint) streamReader.ReadInt32(), 1);
                            tline.CustomColor = Color.FromArgb(streamReader.ReadByte(), streamReader.ReadByte(),
                                streamReader.ReadByte());
                            lines.Add(tline);
                        }
                    }
                    else
                        lines.Add(new AgraphLine(p1, p2, lineSerial++, 1));
                }
                // count still holds the line count here, so -1 or any index past the last line
                // marks no root.
                int rootLine = streamReader.ReadInt32();
                if (rootLine > -1 && rootLine < count)
                {
                    ((AgraphLine) lines[rootLine]).IsRoot = true;
                }
                // Files of version 1 or lower end after the root index, with no link or union
                // sections.
                if (version > 1)
                {
                    count = streamReader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        uint first = (uint) streamReader.ReadInt32();
                        uint second = (uint) streamReader.ReadInt32();
                        bool conn = streamReader.ReadBoolean();
                        links.Add(new AgraphLink(first, second, conn));
                    }
                    count = streamReader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        AgraphUnion union = new AgraphUnion();
                        int l = streamReader.ReadInt32();
                        for (int j = 0; j < l; j++)
                        {
                            union.addLine((uint) streamReader.ReadInt32());
                        }
                        byte r = streamReader.ReadByte();
                        byte g = streamReader.ReadByte();
                        byte b = streamReader.ReadByte();
                        union.UnionColor = Color.FromArgb(r, g, b);
                        unions.Add(union);
                    }
                }
            }
        }

        //saves lines to an autocad dxf file
        public void SaveLinesToDXF()
        {
            // Writes one ENTITIES section with a LINE on layer 0 per queued line, using group
            // codes 10 and 20 for the start point and 11 and 21 for the end. Only geometry is
            // exported: ids, colours, links and unions are left out. The writer is flushed, not
            // disposed.
            StreamWriter streamWriter = new StreamWriter(fileStream);
            streamWriter.WriteLine("0");
            streamWriter.WriteLine("SECTION");
            streamWriter.WriteLine("2");
            streamWriter.WriteLine("ENTITIES");
            for (int i = 0; i < lines.Count; i++)
            {
                AgraphLine line = (AgraphLine) lines[i];
                streamWriter.WriteLine("0");
                streamWriter.WriteLine("LINE");
                streamWriter.WriteLine("8");
                streamWriter.WriteLine("0");
                double d = line.getOriginalFirstPoint().X;
                streamWriter.WriteLine("10");
                // DXF always takes a decimal point, whatever the machine's culture.
                streamWriter.WriteLine(d.ToString(CultureInfo.InvariantCulture));
                d = line.getOriginalFirstPoint().Y;
                streamWriter.WriteLine("20");
                streamWriter.WriteLine(d.ToString(CultureInfo.InvariantCulture));
                d = line.getOriginalSecondPoint().X;
                streamWriter.WriteLine("11");
                streamWriter.WriteLine(d.ToString(CultureInfo.InvariantCulture));
                d = line.getOriginalSecondPoint().Y;
                streamWriter.WriteLine("21");
                streamWriter.WriteLine(d.ToString(CultureInfo.InvariantCulture));
            }
            streamWriter.WriteLine("0");
            streamWriter.WriteLine("ENDSEC");
            streamWriter.WriteLine("0");
            streamWriter.WriteLine("EOF");

            streamWriter.Flush();
        }

        //loads lines from a dxf file
        public void LoadLinesFromDXF()
        {
            int count = 0;
            lineSerial = 1;
            StreamReader sRead = new StreamReader(fileStream);
            string temp = "";
            string last = "";
            string data = "";
            // When the inner loop stops on code 0 that code line is already consumed, so this loop
            // next reads the following entity's type name, which lets back-to-back LINE entities
            // each be found.
            for (; (temp = sRead.ReadLine()) != null;)
            {
                // Only a line reading exactly LINE, untrimmed, starts an entity; every other line
                // is passed over one at a time.
                if (temp == "LINE")
                {
                    //read here
                    int loops = 0;
                    bool gotX0 = false;
                    float x0 = 0;
                    bool gotY0 = false;
                    float y0 = 0;
                    bool gotX1 = false;
                    float x1 = 0;
                    bool gotY1 = false;
                    float y1 = 0;
                    // Each pass reads a code line then its value line; codes are compared without
                    // their padding, and the 100-pass cap stops runaway scanning in a LINE that
                    // never reaches code 0. Values always carry a decimal point.
                    for (; ((last = sRead.ReadLine()) != null && (last = last.Trim()) != "0" && loops < 100);)
                    {
                        data = sRead.ReadLine();
                        if (last == "10")
                        {
                            x0 = (float) Convert.ToDouble(data, CultureInfo.InvariantCulture);
                            gotX0 = true;
                        }
                        if (last == "20")
                        {
                            y0 = (float) Convert.ToDouble(data, CultureInfo.InvariantCulture);
                            gotY0 = true;
                        }
                        if (last == "11")
                        {
                            x1 = (float) Convert.ToDouble(data, CultureInfo.InvariantCulture);
                            gotX1 = true;
                        }
                        // A line is built only when code 21 arrives after the other three, so a
                        // LINE whose 21 comes earlier or lacks a coordinate is dropped. Example:
                        // 10 1.5, 20 2, 11 4, 21 6 adds a line from (1.5, 2) to (4, 6).
                        if (last == "21")
                        {
                            y1 = (float) Convert.ToDouble(data, CultureInfo.InvariantCulture);
                            gotY1 = true;
                            if (gotX0 && gotY0 && gotX1 && gotY1)
                            {
                                //put the line into memory
                                count++;
                                PointF p1 = new PointF(x0, y0);
                                PointF p2 = new PointF(x1, y1);
                                lines.Add(new AgraphLine(p1, p2, lineSerial++, 1));
                            }
                        }
                        loops++;
                    }
                }
            }
            //Add default-metadata: a canvas that reaches the farthest imported point
            float width = 1;
            float height = 1;
            // Starting at 1 keeps each size at least 1 even when every point is zero or negative.
            // Example: a farthest x of 12.3 and y of 7 give 13 and 7 after Math.Ceiling.
            foreach (AgraphLine line in lines)
            {
                width = Math.Max(width, Math.Max(line.getOriginalFirstPoint().X, line.getOriginalSecondPoint().X));
                height = Math.Max(height, Math.Max(line.getOriginalFirstPoint().Y, line.getOriginalSecondPoint().Y));
            }
            // These five ints queue after any already present, so getInt returns them in this
            // order: width, height, line count, then two zeros.
            addInt((int) Math.Ceiling(width));
            addInt((int) Math.Ceiling(height));
            addInt(count); //number of lines
            addInt(0);
            addInt(0);
        }
    }
}
