using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Класс, который отвечает за сохранение-загрузку файлов в формат XML
/// </summary>
public class XMLStoreClass
{
    /// <summary>
    /// Создание копии экземпляра класса
    /// </summary>
    /// <returns>Ссылка на экземпляр созданной копии</returns>
	public XMLStoreClass getClone()
	{
		return (XMLStoreClass)Clone(this);
	}

    /// <summary>
    /// Создаёт глубокую копию объекта, который наследует класс XMLStorageClass
    /// </summary>
    /// <typeparam name="T">Тип объекта, ссылка на который получится на выходе</typeparam>
    /// <param name="source">Объект, копию которого надо создать</param>
    /// <returns>Глубокая копия объекта</returns>
    static public T Clone<T>(T source)
    {
        Object ret = null;
        // Only logs a warning; the copy is still attempted, and XmlSerializer copies public
        // members only.
        if (!typeof(T).IsSerializable)
        {
            PUBLIC.OutDebugWarning("Clone error: " + source);
        }

        XmlSerializer formatter = new XmlSerializer(source.GetType());
        Stream stream = new MemoryStream();
        TextWriter writer = new StreamWriter(stream, Encoding.UTF8);
        formatter.Serialize(writer, source);
        // The writer is not flushed before rewinding, so the stream may not yet hold everything
        // written.
        stream.Seek(0, SeekOrigin.Begin);
        ret = (T)formatter.Deserialize(stream);
        writer.Close();
        stream.Close();
        return (T)ret;
    }

    /// <summary>
    /// Конвертирует строку в систему base64
    /// </summary>
    /// <param name="toEncode">Строка, которую нужно перевести в base64</param>
    /// <returns>Строка в кодировке base64</returns>
	static public string GetBase64(string toEncode)
	{
		// ASCII turns any non-ASCII character, such as Cyrillic text in the XML, into '?' and
		// loses it.
		byte[] toEncodeArray = Encoding.ASCII.GetBytes(toEncode);
		return Convert.ToBase64String(toEncodeArray);
	}

    /// <summary>
    /// Конвертирует строку из system base64 в системы ASCII
    /// </summary>
    /// <param name="toDecode">Зашифрованная строка</param>
    /// <returns>Декодированная строка</returns>
    static public string Base64ToString(string toDecode)
	{
        byte[] encodedDataAsBytes = Convert.FromBase64String(toDecode);
        return System.Text.Encoding.ASCII.GetString(encodedDataAsBytes);
	}

    static private string CodeString(string str)
    {
        string str64 = GetBase64(str);
        // Decoding what was just encoded gives the ASCII bytes back; the base64 round-trip changes
        // nothing.
        byte[] str64Array = Convert.FromBase64String(str64);
        byte[] codedArray = new byte[str64Array.Length * 2];
        for (int i = 0; i < str64Array.Length; i++)
        {
            codedArray[i * 2] = str64Array[i];
            // Each real byte is followed by a random 0..127 filler byte, so the output is twice as
            // long and differs between saves of the same data.
            codedArray[i * 2 + 1] = (byte)UnityEngine.Random.Range(0, 128);
        }
        return Convert.ToBase64String(codedArray);
    }

    static private string DecodeString(string str)
    {
        byte[] encodedArray = Convert.FromBase64String(str);
        // Takes every even-index byte and drops the filler; an odd trailing byte is ignored.
        byte[] str64Array = new byte[encodedArray.Length / 2];
        for (int i = 0; i < str64Array.Length; i++)
        {
            str64Array[i] =  encodedArray[i * 2];
        }
        string str64 = Convert.ToBase64String(str64Array);
        return Base64ToString(str64);
    }

    /// <summary>
    /// Получение пути, включая схему безопасности (в зависимости от платформы)
    /// </summary>
    /// <returns>Строка, в которой содержится путь</returns>
    static public string getPath()
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            return UnityEngine.Application.persistentDataPath + "/";
        }
        else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            return UnityEngine.Application.persistentDataPath + @"/";
        }
        // On other platforms, including the editor, paths are relative to the working directory.
        return "";
    }

    /// <summary>
    /// Перевод экземпляра класса в строку 
    /// </summary>
    /// <param name="obj">Переводимый объект</param>
    /// <returns>Строка, полученная из объекта</returns>
    static public string ToStringEncrypted(Object obj)
    {
        if (obj != null)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb);
                serializer.Serialize(sw, obj);
                sw.Close();
                return CodeString(sb.ToString());
            }
            catch (Exception ex)
            {
                // The serialization failure is wrapped and rethrown, not swallowed, unlike the
                // loaders, which log it and return null.
                throw new Exception("Could Not Serialize object to string", ex);
            }
        }
        else
            return null;
    }

    /// <summary>
    /// Перевод строки в объект заданного типа
    /// </summary>
    /// <param name="type">Тип объекта</param>
    /// <param name="str">Переводимая строка</param>
    /// <returns>Объект, полученный из строки</returns>
    static public object FromStringEncrypted(Type type, string str)
    {
        object ret = null;
        try
        {
            string strDecoded = DecodeString(str);
            XmlSerializer serializer = new XmlSerializer(type);
            TextReader read = new System.IO.StringReader(strDecoded);
            ret = serializer.Deserialize(read);
        }
        catch (Exception ex)
        {

            PUBLIC.OutDebug("!!!! Could Not Serialize object from string; exception = " + ex);
            ret = null;
        }
        return ret;
    }

    /// <summary>
    /// Сохранение экземпляра класса в зашифрованный файл
    /// </summary>
    /// <param name="obj">Объект, который надо сохранить</param>
    /// <param name="fileName">Имя файла</param>
    static protected void SaveToEncrypted(Object obj, string fileName)
    {
        fileName = getPath()+fileName;
        if (obj != null)
        {
            PUBLIC.OutDebug("+++ saving: " + fileName + " " + obj.GetType());
            try
            {
                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb);
                serializer.Serialize(sw, obj);
                sw.Close();
                // FileMode.Create truncates the existing file, so a failed write can leave the
                // save empty.
                FileStream file = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                StreamWriter writer = new StreamWriter(file, Encoding.UTF8);
                string str = CodeString(sb.ToString());
                writer.Write(str);
                writer.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Could Not Serialize object to " + fileName, ex);
            }
        }
        else
        {
            // Saving null deletes the file; File.Delete does nothing if it is missing.
            File.Delete(fileName);
        }
    }

    /// <summary>
    /// Сохранение экземпляра класса в файл
    /// </summary>
    /// <param name="obj">Объект, который надо сохранить</param>
    /// <param name="fileName">Имя файла</param>
    static protected void SaveToXml(Object obj, string fileName)
    {
        fileName = getPath()+fileName;
        if (obj != null)
        {
            PUBLIC.OutDebug("+++ saving: " + fileName + " " + obj.GetType());
            try
            {
                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                FileStream file = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                StreamWriter writer = new StreamWriter(file, Encoding.UTF8);
                serializer.Serialize(writer, obj);
                writer.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Could Not Serialize object to " + fileName, ex);
            }
        }
        else
        {
            File.Delete(fileName);
        }
    }


    /// <summary>
    /// Вытаскивает экземпляр класса из зашифрованного файла
    /// </summary>
    /// <param name="type">Тип получаемого объекта</param>
    /// <param name="fileName">Имя файла</param>
    /// <returns>Извлечённый из файла экземпляр указанного типа</returns>
    static protected object LoadFromEncrypted(Type type, string fileName)
    {
        object obj = null;
        fileName = getPath()+fileName;
        PUBLIC.OutDebug("+++++++ start loading encrypted: " + fileName);
        try
        {
                XmlSerializer serializer = new XmlSerializer(type);
                string s = null;
                FileStream file = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                StreamReader sr = new StreamReader(file, Encoding.UTF8);
                s = sr.ReadToEnd();
                sr.Close();
                TextReader reader = new StringReader(DecodeString(s));
                obj = serializer.Deserialize(reader);
        }
        catch (Exception ex)
        {
            // Any read, decode or parse failure, including a missing file, is logged and returns
            // null.
            PUBLIC.OutDebug("!!!! Could Not Serialize object from " + fileName + ", exception: " + ex);
        }
        PUBLIC.OutDebug("+++++++ finish loading: " + fileName);
        return obj;
    }

    /// <summary>
    /// Вытаскивает экземпляр класса из файла
    /// </summary>
    /// <param name="type">Тип получаемого объекта</param>
    /// <param name="fileName">Имя файла</param>
    /// <returns>Извлечённый из файла экземпляр указанного типа</returns>
    static protected object LoadFromXml(Type type, string fileName)
    {
        object obj = null;
        fileName = getPath()+fileName;
        PUBLIC.OutDebug("+++++++ start loading: " + fileName);
        try
        {
            XmlSerializer serializer = new XmlSerializer(type);
            using (FileStream file = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                obj = serializer.Deserialize(file);
            }
        }
        catch (Exception ex)
        {
            PUBLIC.OutDebug("!!!! Could Not Serialize object from " + fileName + ", exception: " + ex);
        }
        PUBLIC.OutDebug("+++++++ finish loading: " + fileName);
        return obj;
    }

    /// <summary>
    /// Загрузка файла из папки Resources
    /// </summary>
    /// <param name="type">Тип, который необходимо загрузить</param>
    /// <param name="fileName">Имя файла</param>
    /// <returns>Первый загруженный ресурс нужного типа</returns>
    static protected object LoadFromResources(Type type, string fileName)
    {
        object obj = null;
        
        // Only the part before the first dot is kept, so "a.b.xml" loads "xml/a".
        string []strs=fileName.Split('.');
        if (strs != null && strs.Length > 1)
        {
            fileName = strs[0];
        }

        PUBLIC.OutDebug("+-+-+-+-+-+-+ start loading from resources: " + fileName);
        UnityEngine.TextAsset text = UnityEngine.Resources.Load("xml/" + fileName) as UnityEngine.TextAsset;
        if (text != null)
        {
            XmlDocument docTouch = new XmlDocument();
            // The document is parsed only to check it is well-formed, with external resolution
            // turned off; the object itself comes from the raw text below.
            docTouch.XmlResolver = null;
            docTouch.LoadXml(text.text);
            XmlSerializer serializer = new XmlSerializer(type);
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(text.text);
            Stream stream = new MemoryStream(byteArray);
            obj = serializer.Deserialize(stream);
            stream.Close();
        }
        PUBLIC.OutDebug("+-+-+-+-+-+-+ loading complete: " + fileName);
        return obj;
    }

    /// <summary>
    /// Lookup order: saved file, then bundled resource, then the given default. Nothing is written
    /// back despite the name; data must not be null.
    /// </summary>
    static protected object LoadAndSave(object data, string fileName)
    {
        Type type = data.GetType();
        object obj = LoadFromXml(type, fileName);
        if (obj == null)
        {
            obj = LoadFromResources(type, fileName);
            if(obj==null)
            {
                obj=data;
            }
        }
        return obj;
    }

    protected string getSuffix()
    {
        return ".xml";
    }
}
