/*
 * Loads a Lecture from a file and picks the format by extension. A .dsb file is read directly as
 * XML. A .dsbx file is a password-protected zip: its entries are extracted into a new folder under
 * the local application data Temp folder, then its index.dsb is deserialized and its file paths
 * are redirected to the extracted copies. The constructor and the public load methods all send
 * work to these private loaders, which write what they deserialize into the shared lecture field
 * behind the Lecture property. Errors are shown in message boxes and come back to callers as null.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Windows;
using Ionic.Zip;

namespace Elrivik.Model
{
    public class LectureRepository
    {
        Lecture lecture;
        Author author;
        string _filename;
        ObservableCollection<TTableDetail> ttdetails;
        ObservableCollection<TTFile> ttfiles;
        private MyLecture _mylecture;
        private ObservableCollection<MyLecture> _mylectures;
       public Lecture Lecture
       {
           get { return lecture; }
           set { lecture = value; }
       }

        public LectureRepository()
        {

        }
        /// <summary>
        /// file can be .dsbx or .dsb
        /// sets lecture
        /// </summary>
        /// <param name="filename"></param>
        public LectureRepository(String filename)
        {
            string ext = Path.GetExtension(filename);
            try
            {
                //File load
                _filename = filename;


                // The extension check is exact and case-sensitive, so "talk.DSB" falls through to
                // the extension error. The loader's return value is discarded here, so the result
                // can only be reached through the Lecture property.
                if (ext == ".dsb")
                {
                    LoadFromDsb(filename);
                }
                else if (ext == ".dsbx")
                {
                    LoadFromDsbx(filename);
                }
                else
                {
                    MessageBox.Show("Extension error!");
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the .dsbx loader that occur outside its inner try end up here,
                // for example when ZipFile.Read cannot open the archive.
                MessageBox.Show("Error loading file!");
                MessageBox.Show(ex.ToString());
            }

            



        }
        
        
        /// <summary>
        /// Does the same extension dispatch as the constructor but returns the lecture. It returns
        /// null after a message box for an unknown extension or for any exception that escapes the
        /// loaders.
        /// </summary>
        public Lecture LoadLectureFromFile(String filename)
        {

            string ext = Path.GetExtension(filename);
            try
            {
                //File load
                _filename = filename;


                if (ext == ".dsb")
                {
                    return LoadFromDsb(filename);
                }
                else if (ext == ".dsbx")
                {
                    return LoadFromDsbx(filename);
                }
                else
                {
                    MessageBox.Show("Extension is not dsb or .dsbx");
                    return null;
                }

            }
            catch (Exception)
            {
                MessageBox.Show("Error !!");
                return null;
            }
        }
        /// <summary>
        /// Differs from LoadLectureFromFile only for .dsbx files. Those are read in memory without
        /// extraction, so the paths in the returned lecture stay as they are written in index.dsb.
        /// </summary>
        public Lecture LoadLectureFromFileforMyLecture(String filename)
        {

            string ext = Path.GetExtension(filename);
            try
            {
                //File load
                _filename = filename;


                if (ext == ".dsb")
                {
                    return LoadFromDsb(filename);
                }
                else if (ext == ".dsbx")
                {
                    return LoadFromDsbxforMylecture(filename);
                }
                else
                {
                    MessageBox.Show("Extension is not dsb or .dsbx");
                    return null;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Error !!");
                MessageBox.Show(ex.ToString());
                return null;
            }
        }
        
        /// <summary>
        /// The parameter hides the _filename field. A successful read also overwrites the shared
        /// lecture field. On failure the method returns null and leaves that field unchanged.
        /// </summary>
        private Lecture LoadFromDsb(string _filename)
        {
            try
            {
                XmlSerializer deserializer =
                    new XmlSerializer(typeof(Lecture));
                using (TextReader dsbReader =
                    new StreamReader(_filename))
                {
                    lecture = (Lecture)deserializer.Deserialize(dsbReader);
                    dsbReader.Close();
                }

                return lecture;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't load lecture from .dsb file");
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        private Lecture LoadFromDsbx(string filename)
        {
            using (ZipFile zip1 = ZipFile.Read(filename))
            {
                System.Collections.ObjectModel.Collection<string> entriesnames = new System.Collections.ObjectModel.Collection<string>();
                //Decompression
                
                string tempfolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                tempfolder = System.IO.Path.Combine(tempfolder, "Temp");
                // The folder name comes from the current file time. If a folder with that name
                // already exists, it is reused, and extraction writes into it.
                string foldername = "DsbTemp_" + DateTime.Now.ToFileTime();
               
                bool exists = Directory.Exists(System.IO.Path.Combine(tempfolder, foldername));
                if (!exists) 
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(tempfolder, foldername));
                }
                foldername = System.IO.Path.Combine(tempfolder, foldername);

                try
                {
                    // A trailing separator is added so that the prefix test below matches whole
                    // folder names only. With root ".../DsbTemp_5\", an entry "../x/a.png"
                    // resolves to ".../Temp/x/a.png" and is skipped. A sibling folder
                    // ".../DsbTemp_55" also fails the test.
                    string extractRoot = System.IO.Path.GetFullPath(foldername);
                    if (!extractRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    {
                        extractRoot += System.IO.Path.DirectorySeparatorChar;
                    }
                    foreach (ZipEntry e2 in zip1)
                    {
                        string entryTarget = System.IO.Path.GetFullPath(System.IO.Path.Combine(foldername, e2.FileName));
                        if (!entryTarget.StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        // If two entries have the same name, only the first one is extracted.
                        if (!entriesnames.Contains(e2.FileName))
                        {
                            entriesnames.Add(e2.FileName);
                            e2.ExtractWithPassword(foldername, "PACKAGE_PASSWORD_PLACEHOLDER");
                        }
                    }
                        
                    // index.dsb must sit at the root of the archive. If it is missing, the
                    // StreamReader throws, the outer catch reports it, and the method returns
                    // null.
                    string dsbfile = System.IO.Path.Combine(foldername, "index.dsb");
                    
                    XmlSerializer deserializer =
                        new XmlSerializer(typeof(Lecture));
                    using (TextReader dsbReader =
                        new StreamReader(dsbfile))
                    {
                        // A parse error is reported and the load returns null, so no earlier
                        // lecture is taken for this one.
                        try
                        {
                            lecture = (Lecture)deserializer.Deserialize(dsbReader);
                            dsbReader.Close();

                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Can't load lecture file!");
                            lecture = null;
                            return null;
                        }
                    }

                    
                    
                    string filenam;
                    // Each packaged path keeps only its file name and is joined to the extraction
                    // folder, so "img/cover.png" becomes "<folder>/cover.png". A null path becomes
                    // "" so that later code gets a string.
                    if (lecture.LectureImagePath != null)
                    {
                        filenam = System.IO.Path.GetFileName(lecture.LectureImagePath);
                        lecture.LectureImagePath = System.IO.Path.Combine(foldername, filenam);
                    }
                    else
                    {
                        lecture.LectureImagePath = "";
                    }
                    if (lecture.PublisherLogoPath != null)
                    {
                        lecture.PublisherLogoPath = System.IO.Path.Combine(foldername, System.IO.Path.GetFileName(lecture.PublisherLogoPath));
                    }
                    else
                    {
                        lecture.PublisherLogoPath = "";
                    }

                    if (lecture.Author.ImagePath != null)
                    {
                        string filena = System.IO.Path.GetFileName(lecture.Author.ImagePath);
                        lecture.Author.ImagePath = System.IO.Path.Combine(foldername, filena);
                    }
                    else
                    {
                        lecture.Author.ImagePath = "";
                    }
                    // PackedPath records where the package contents now live on disk.
                    lecture.PackedPath = foldername;
                        
                    foreach (TTableDetail tt in lecture.TTdetails)
                    {
                        
                        foreach (TTFile ttf in tt.TTfiles)
                        {
                            if (ttf.FilePath != null)
                            {
                                // Internet links keep their stored address. Only local files are
                                // redirected into the extraction folder.
                                if (ttf.IsInternetLink == false)
                                {
                                    string filen = System.IO.Path.GetFileName(ttf.FilePath);
                                    ttf.FilePath = System.IO.Path.Combine(foldername, filen);
                                }
                                
                            }
                            else
                            {
                                ttf.FilePath = "";
                            }

                        }
                            
                    }
                       
                    return lecture;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Can't load lecture from .dsbx file");
                    MessageBox.Show(ex.ToString());
                    return null;
                }
            }
            
        }

        /// <summary>
        /// Looks for an entry named exactly "index.dsb" and stops at the first match. If there is
        /// none, the stream stays empty, so Deserialize throws. That exception leaves this method
        /// and is caught by LoadLectureFromFileforMyLecture.
        /// </summary>
        private Lecture LoadFromDsbxforMylecture(string filename)
        {
            using (ZipFile zip = ZipFile.Read(filename))
            {

                using (MemoryStream ms = new MemoryStream())
                {
                    //Find index.dsb and extract content to MemoryStream
                    foreach (ZipEntry e in zip)
                    {
                        if (e.FileName == "index.dsb")
                        {
                            e.ExtractWithPassword(ms, "PACKAGE_PASSWORD_PLACEHOLDER");
                            break;
                        }

                    }
                        
                    // Extraction leaves the stream position at the end, so it is rewound before
                    // the reader starts.
                    ms.Position = 0;
                    XmlSerializer deserializer =
                        new XmlSerializer(typeof(Lecture));
                    using (StreamReader dsbReader =
                        new StreamReader(ms))
                    {
                        lecture = (Lecture)deserializer.Deserialize(dsbReader);
                        dsbReader.Close();
                    }
                    
                    return lecture;


                }
            }

        }
        /// <summary>
        /// MyLectures holds the lectures that the user created
        /// whener it is empty, just initialize
        /// </summary>
        /// <param name="_filename"></param>
        /// <returns>ObservableCollection<Lecture> 
        /// MyLectures
        ///     * Lecture
        ///         - ObservableCollection<TableDetail>
        ///             * TableDetail
        ///                 - ObservableCollection<TTFile>
        ///                     * TTFile</returns>
        public ObservableCollection<MyLecture> LoadMyLectures(string _filename)
        {
            try
            {
                // The collection is created on the first call only. Later calls return the same
                // instance, so additions made by a caller remain in the repository.
                if (_mylectures == null)
                {
                    _mylectures = new ObservableCollection<MyLecture>();
                }

                return _mylectures;
            }
            catch (Exception e)
            {
                MessageBox.Show("Can't load My Lectures");
                MessageBox.Show(e.ToString());
                return null;
            }
        }

    }
}
