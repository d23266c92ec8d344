/*
 * Turns a text lens file into a Metadata whose blocks are keyed by aperture and distance. Lines
 * are read in order and told apart by their count of semicolon-separated fields: two fields led by
 * [OO'] set the current distance, four fields open a block, six fields append one row of image
 * height, RGB distortion, shading and field of view. State carries across lines in f and d, and a
 * block is filed only after an INF distance has set f.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BeltaTix.Logic
{
    public class MetadataParser
    {
        public static Metadata parse(string lensTypeName, string fileContent)
        {
            Metadata metadata = new Metadata();
            metadata.lensTypeName = lensTypeName;
            metadata.data = new SortedDictionary<float, SortedDictionary<float, MetadataBlock>>();

            var f = 0f;
            var d = 0f;

            // Empty lines are dropped, so they never reach the reset branch below.
            string[] lines = fileContent.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var line in lines)
            {
                List<string> args = line.Split(';').Select(p => p.Trim()).ToList();
                if (args.Count == 2)
                {
                    //distance for the next metadataBlock
                    if (args[0] == "[OO']")
                    {
                        // INF maps to float.MaxValue, which marks the rows that start an aperture
                        // section; invariant culture parses 2.8 in any locale, and a malformed
                        // value throws FormatException.
                        float distance = args[1] == "INF" ? float.MaxValue : float.Parse(args[1], CultureInfo.InvariantCulture.NumberFormat);
                        if (distance == float.MaxValue)
                        {
                            f = 0f;
                        }
                        d = distance;
                    }
                }
                else if (args.Count == 4)
                {
                    float aperture = float.Parse(args[0], CultureInfo.InvariantCulture.NumberFormat);
                    // Under a finite distance f keeps the value from the last INF section:
                    // [OO'];INF, a row starting 2.8, then [OO'];1000 and a row starting 4 files
                    // both blocks under 2.8.
                    bool newFNumber = d == float.MaxValue;
                    if (newFNumber)
                    {
                        f = aperture;
                    }
                    if (f == 0f || d == 0f)
                    {
                        continue;
                    }
                    MetadataBlock data = new MetadataBlock()
                    {
                        aperture = aperture,
                        distance = d,
                        actualFocalLength = float.Parse(args[1], CultureInfo.InvariantCulture.NumberFormat),
                        entrancePupilLocation = float.Parse(args[2], CultureInfo.InvariantCulture.NumberFormat),
                        lensVertexLocation = float.Parse(args[3], CultureInfo.InvariantCulture.NumberFormat),

                        imageHeight = new List<float>(),
                        distortion = new List<Distortion>(),
                        shading = new List<float>(),
                        fieldOfView = new List<float>()
                    };
                    if (newFNumber)
                    {
                        // A repeated INF section for the same f replaces its whole distance
                        // dictionary.
                        metadata.data[f] = new SortedDictionary<float, MetadataBlock>();
                    }
                    metadata.data[f][d] = data;
                }
                else if (args.Count == 6)
                {
                    if (f == 0f || d == 0f)
                    {
                        continue;
                    }

                    // Throws KeyNotFoundException if the distance line was not followed by a
                    // four-field row.
                    MetadataBlock data = metadata.data[f][d];
                    data.imageHeight.Add(float.Parse(args[0], CultureInfo.InvariantCulture.NumberFormat));
                    data.distortion.Add(new Distortion()
                    {
                        Red = float.Parse(args[1], CultureInfo.InvariantCulture.NumberFormat),
                        Green = float.Parse(args[2], CultureInfo.InvariantCulture.NumberFormat),
                        Blue = float.Parse(args[3], CultureInfo.InvariantCulture.NumberFormat),
                    });
                    data.shading.Add(float.Parse(args[4], CultureInfo.InvariantCulture.NumberFormat));
                    data.fieldOfView.Add(float.Parse(args[5], CultureInfo.InvariantCulture.NumberFormat));
                }
                else
                {
                    // After this reset rows are skipped until an INF distance line and its
                    // four-field row set d and f again.
                    f = 0f;
                    d = 0f;
                }
            }
            return metadata;

        }
    }
}
