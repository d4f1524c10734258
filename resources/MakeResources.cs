// Writes the blank placeholder art that the windows' InitializeComponent reads through
// ComponentResourceManager. Each .resources file holds, under the stand-in StringTable names,
// the images, image lists and icons its form asks for. Build and run (with mono):
//   mcs -r:System.Drawing -r:System.Windows.Forms resources/MakeResources.cs stubs/StringTable.cs -out:/tmp/mkres.exe
//   mono /tmp/mkres.exe <root of the tree>
// It writes the files next to their forms under src/; App.csproj embeds them with the manifest
// names that ComponentResourceManager looks for.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Windows.Forms;

static class MakeResources
{
    const string StreamerType = "System.Windows.Forms.ImageListStreamer, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";

    static void Main(string[] args)
    {
        string dir = args.Length > 0 ? args[0] : ".";
        Icon icon = BlankIcon();

        using (ResourceWriter w = new ResourceWriter(Path.Combine(dir, "src", "MainForm.resources")))
        {
            w.AddResource(StringTable.a(45243), BlankBitmap(32));
            w.AddResource(StringTable.a(45209), BlankBitmap(32));
            w.AddResource(StringTable.a(45303), BlankBitmap(32));
            w.AddResource(StringTable.a(45252), BlankBitmap(32));
            w.AddResourceData(StringTable.a(47484), StreamerType, BlankImageList(5, 16));
            w.AddResourceData(StringTable.a(36698), StreamerType, BlankImageList(4, 32));
            w.AddResource(StringTable.a(13180), icon);
        }
        WriteIcon(Path.Combine(dir, "src", "Ngene", "DocumentForm2.resources"), "$this.Icon", icon);
        WriteIcon(Path.Combine(dir, "src", "Ngene", "TableDocumentForm.resources"), StringTable.a(13180), icon);
        WriteIcon(Path.Combine(dir, "src", "DesignEditorForm.resources"), StringTable.a(13180), icon);
        WriteIcon(Path.Combine(dir, "src", "AboutForm.resources"), StringTable.a(13180), icon);
        WriteIcon(Path.Combine(dir, "src", "ExportOptionsForm.resources"), StringTable.Get(13180), icon);
    }

    static void WriteIcon(string path, string name, Icon icon)
    {
        using (ResourceWriter w = new ResourceWriter(path))
        {
            w.AddResource(name, icon);
        }
    }

    // A blank (white, opaque) square bitmap.
    static Bitmap BlankBitmap(int size)
    {
        Bitmap bitmap = new Bitmap(size, size, PixelFormat.Format32bppArgb);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
        }
        return bitmap;
    }

    // The serialized form of an ImageListStreamer holding `count` blank square images: a binary
    // formatter record with one member, "Data", that holds the image list stream (an "IL" header
    // and a bitmap with four images per row), run-length packed behind an "MSFt" mark.
    static byte[] BlankImageList(int count, int size)
    {
        int rows = (count + 3) / 4;
        MemoryStream il = new MemoryStream();
        BinaryWriter w = new BinaryWriter(il);
        w.Write((ushort)0x4C49);
        w.Write((ushort)0x101);
        w.Write((short)count);
        w.Write((short)count);
        w.Write((short)4);
        w.Write((short)size);
        w.Write((short)size);
        w.Write(unchecked((int)0xFFFFFFFF));
        w.Write((short)0x21);
        for (int i = 0; i < 4; i++)
        {
            w.Write((short)-1);
        }
        WriteBlankBmp(w, size * 4, size * rows);
        WriteEmptyMask(w, size * 4, size * rows);
        w.Flush();
        byte[] data = Pack(il.ToArray());

        MemoryStream record = new MemoryStream();
        BinaryWriter r = new BinaryWriter(record);
        r.Write((byte)0);
        r.Write(1);
        r.Write(-1);
        r.Write(1);
        r.Write(0);
        r.Write((byte)12);
        r.Write(2);
        r.Write("System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
        r.Write((byte)5);
        r.Write(1);
        r.Write("System.Windows.Forms.ImageListStreamer");
        r.Write(1);
        r.Write("Data");
        r.Write((byte)7);
        r.Write((byte)2);
        r.Write(2);
        r.Write((byte)9);
        r.Write(3);
        r.Write((byte)15);
        r.Write(3);
        r.Write(data.Length);
        r.Write((byte)2);
        r.Write(data);
        r.Write((byte)11);
        r.Flush();
        return record.ToArray();
    }

    // A white, opaque 32-bit bitmap file. As in image list streams, the file header's size field
    // holds the size of the headers only; the pixel bytes are counted by biSizeImage.
    static void WriteBlankBmp(BinaryWriter w, int width, int height)
    {
        int pixels = width * height * 4;
        w.Write((byte)'B');
        w.Write((byte)'M');
        w.Write(14 + 40);
        w.Write(0);
        w.Write(14 + 40);
        w.Write(40);
        w.Write(width);
        w.Write(height);
        w.Write((short)1);
        w.Write((short)32);
        w.Write(0);
        w.Write(pixels);
        w.Write(0);
        w.Write(0);
        w.Write(0);
        w.Write(0);
        for (int i = 0; i < width * height; i++)
        {
            w.Write(0xFFFFFFFF);
        }
    }

    // A 1-bit mask bitmap file whose bits are all 0, so every pixel of the images is shown.
    static void WriteEmptyMask(BinaryWriter w, int width, int height)
    {
        int stride = ((width + 31) / 32) * 4;
        int bits = stride * height;
        w.Write((byte)'B');
        w.Write((byte)'M');
        w.Write(14 + 40 + 8);
        w.Write(0);
        w.Write(14 + 40 + 8);
        w.Write(40);
        w.Write(width);
        w.Write(height);
        w.Write((short)1);
        w.Write((short)1);
        w.Write(0);
        w.Write(bits);
        w.Write(0);
        w.Write(0);
        w.Write(2);
        w.Write(0);
        w.Write(0x00000000);
        w.Write(0x00FFFFFF);
        w.Write(new byte[bits]);
    }

    // Run-length packing: "MSFt", then (run length, byte) pairs.
    static byte[] Pack(byte[] input)
    {
        MemoryStream output = new MemoryStream();
        output.Write(new byte[] { (byte)'M', (byte)'S', (byte)'F', (byte)'t' }, 0, 4);
        int i = 0;
        while (i < input.Length)
        {
            byte value = input[i];
            int run = 1;
            while (i + run < input.Length && input[i + run] == value && run < 255)
            {
                run++;
            }
            output.WriteByte((byte)run);
            output.WriteByte(value);
            i += run;
        }
        return output.ToArray();
    }

    // A blank 16x16 icon: one 32-bit image, all pixels white and opaque.
    static Icon BlankIcon()
    {
        const int size = 16;
        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        int pixelBytes = size * size * 4;
        int maskBytes = size * 4;
        // ICONDIR
        bw.Write((short)0);
        bw.Write((short)1);
        bw.Write((short)1);
        // ICONDIRENTRY
        bw.Write((byte)size);
        bw.Write((byte)size);
        bw.Write((byte)0);
        bw.Write((byte)0);
        bw.Write((short)1);
        bw.Write((short)32);
        bw.Write(40 + pixelBytes + maskBytes);
        bw.Write(6 + 16);
        // BITMAPINFOHEADER (height counts the colour and the mask rows)
        bw.Write(40);
        bw.Write(size);
        bw.Write(size * 2);
        bw.Write((short)1);
        bw.Write((short)32);
        bw.Write(0);
        bw.Write(pixelBytes + maskBytes);
        bw.Write(0);
        bw.Write(0);
        bw.Write(0);
        bw.Write(0);
        for (int i = 0; i < size * size; i++)
        {
            bw.Write(0xFFFFFFFF);
        }
        for (int i = 0; i < maskBytes; i++)
        {
            bw.Write((byte)0);
        }
        bw.Flush();
        ms.Position = 0;
        return new Icon(ms);
    }
}
