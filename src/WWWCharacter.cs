/*
 * Keeps local copies of six server catalogs and the pictures they list. Start fills serviceData
 * with each catalog's file name and address, and Correcting downloads the catalogs one at a time
 * through UpdataData and CreadFile. CreadFile writes a missing file, and rewrites an existing one
 * only when CorrectingData finds that the version differs. Once every catalog has been handled,
 * UpdateImage reads each saved file back through the matching parser and passes its picture links
 * to DownLoadImage. The parsers build the Version-derived classes at the end of the file and
 * return null on any failure. WWWJson, UpdataStore and the Demo methods are separate paths that
 * Start does not call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Fetches the shop catalog files in a fixed order, saves each under assets/StoreData in the
/// persistent data folder, then downloads the pictures each catalog lists into assets/Demo/&lt;type&gt;.
/// </summary>
public class WWWCharacter : MonoBehaviour
{
    #region 字段

    /// <summary>
    /// 实例
    /// </summary>
    public static WWWCharacter instance;
    /// <summary>
    /// 下载图片
    /// </summary>
    public Image img;

    /// <summary>
    /// 角色list
    /// </summary>
    public List<RoleData> rolesList = new List<RoleData>();
    /// <summary>
    /// 颜色list
    /// </summary>
    public List<BallData> ballsList = new List<BallData>();

    /// <summary>
    /// 版本号对应地址
    /// </summary>
    private string versionUrl = "http://192.168.1.160:3344/version";
    /// <summary>
    /// 头像对应地址
    /// </summary>
    private string avatarInfoUrl = "http://192.168.1.160:3344/avatar_Info";
    /// <summary>
    /// 金球子弹对应地址
    /// </summary>
    private string bulletDiamondInfoUrl = "http://192.168.1.160:3344/bullet_Diamond_Info";
    /// <summary>
    /// 银球子弹对应地址
    /// </summary>
    private string bulletGoldInfoUrl = "http://192.168.1.160:3344/bullet_Gold_Info";
    /// <summary>
    /// 银球炮台对应地址
    /// </summary>
    private string cannonGoldInfoUrl = "http://192.168.1.160:3344/cannon_Gold_Info";
    /// <summary>
    /// 金球炮台对应地址
    /// </summary>
    private string cannonDiamondInfoUrl = "http://192.168.1.160:3344/cannon_Diamond_Info";

    /// <summary>
    /// 版本号
    /// </summary>
    private string versionFileName = "Version";
    /// <summary>
    /// 头像
    /// </summary>
    private string avatarInfoFileName = "AvatarInfo";
    /// <summary>
    /// 金球子弹
    /// </summary>
    private string bulletDiamondInfoFileName = "BulletDiamondInfo";
    /// <summary>
    /// 银球子弹
    /// </summary>
    private string bulletGoldInfoFileName = "BulletGoldInfo";
    /// <summary>
    /// 金球炮台
    /// </summary>
    private string cannonDiamondInfoFileName = "CannonDiamondInfo";
    /// <summary>
    /// 银球炮台
    /// </summary>
    private string cannonGoldInfoFileName = "CannonGoldInfo";

    /// <summary>
    /// 文件名称对应地址
    /// </summary>
    private Dictionary<string, string> serviceData = new Dictionary<string, string>();
    #endregion

    #region Unity中方法
    /// <summary>
    /// Publishes this component through the static instance field, then starts the catalog check.
    /// </summary>
    private void Start()
    {
        instance = this;
        DemoCorrectingData();
    }

    private void Update()
    {

        // Debug aid: pressing A logs the root folder that every saved file and picture path here
        // is built on.
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.LogError("地址是" + GetFileUrl());
        }
    }
    #endregion


    #region 对服务器上版本地址初始化
    /// <summary>
    /// 地址初始化
    /// </summary>
    public void DemoCorrectingData()
    {
        // Dictionary.Add throws on a duplicate key, so this method can run only once per
        // component. All six entries are registered before the coroutine starts to enumerate
        // serviceData.
        serviceData.Add(versionFileName, versionUrl);
        serviceData.Add(avatarInfoFileName, avatarInfoUrl);
        serviceData.Add(bulletDiamondInfoFileName, bulletDiamondInfoUrl);
        serviceData.Add(bulletGoldInfoFileName, bulletGoldInfoUrl);
        serviceData.Add(cannonDiamondInfoFileName, cannonDiamondInfoUrl);
        serviceData.Add(cannonGoldInfoFileName, cannonGoldInfoUrl);

        StartCoroutine(Correcting());
    }
    #endregion

    #region 讲服务器上的文件保存到本地
    /// <summary>
    /// 保存文件到本地
    /// </summary>
    public void DemoTextLoad()
    {
        // Runs UpdataStore, which saves the six catalogs but downloads no pictures.
        StartCoroutine(UpdataStore());
    }

    public void DemoReadText()
    {
        // The saved diamond bullet catalog is read twice, once to log the raw text and once to
        // parse it. The file must already exist and parse, or bulletData is null and the version
        // line throws.
        Debug.LogError("内容：" + LoadFile(GetTextPath(bulletDiamondInfoFileName)));
        BulletDiamondInfo bulletData = GetBulletDiamondData(LoadFile(GetTextPath(bulletDiamondInfoFileName)));
        Debug.LogError("版本号:"+bulletData.version);
        foreach (BulletDiamond bullet in bulletData.bulletDiamondList)
        {
            Debug.LogError("bulletDiamondId:" + bullet.bulletDiamondId);
            Debug.LogError("level:" + bullet.level);
            Debug.LogError("price:" + bullet.price);
            Debug.LogError("picture:" + bullet.picture);
        }
    }

    #endregion

    #region 讲服务器上的图片保存到本地
    /// <summary>
    /// 保存图片到本地
    /// </summary>
    public void DemoImageLoad()
    {
        // Five fixed ids map to picture links. Each picture is saved as <id>.png under Demo/Image,
        // the same layout UpdateImage uses for catalog pictures.
        Dictionary<string, string> imageData = new Dictionary<string, string>();
        imageData.Add("1001", "http://cdn.example/GamePicture/avatar/A_Merry/A_ZG_putong.png");
        imageData.Add("1002", "http://cdn.example/GamePicture/avatar/B_Isabella/B_ZG_putong.png");
        imageData.Add("1003", "http://cdn.example/GamePicture/avatar/C_Victoria/C_ZG_putong.png");
        imageData.Add("1004", "http://cdn.example/GamePicture/avatar/D_Arisa/D_ZG_putong.png");
        imageData.Add("1005", "http://cdn.example/GamePicture/avatar/E_Sylphyn/E_ZG_putong.png");
        StartCoroutine(DownLoadImage("Demo","Image",imageData));
    }
    #endregion

    #region 新测试包
    /// <summary>
    /// Test loader. It fetches one JSON document, stores its version in PlayerPrefs and saves every
    /// item and role picture as a PNG in the persistent data folder. It then reads those files back
    /// as sprites into ballsList and rolesList. Each download is waited for before the next one
    /// starts.
    /// </summary>
    private IEnumerator WWWJson()
    {
        WWW wwwjson = new WWW("http://192.168.1.160:3344/avatar_Info");
        yield return wwwjson;
        Debug.Log(wwwjson.text);
        LvNianJson lvnianJson = JsonMapper.ToObject<LvNianJson>(wwwjson.text);
        // The double version is narrowed to float because PlayerPrefs stores floats.
        PlayerPrefs.SetFloat("version", (float)lvnianJson.version);
        for (int i = 0; i < lvnianJson.item.Count; i++)
        {
            WWW wwwitem = new WWW(lvnianJson.item[i]);
            yield return wwwitem;
            // Re-encoding the downloaded texture makes the saved file PNG, whatever format the
            // server sent.
            byte[] bytes = wwwitem.texture.EncodeToPNG();
            // Item pictures are named by list index, so index 2 becomes 2ball.png. The read-back
            // loop below rebuilds the same names.
            File.WriteAllBytes(Application.persistentDataPath + "/" + i.ToString() + "ball.png", bytes);
        }
        for (int i = 0; i < lvnianJson.role.Count; i++)
        {
            for (int a = 0; a < lvnianJson.role[i].picture.Count; a++)
            {
                WWW wwwpict = new WWW(lvnianJson.role[i].picture[a]);
                yield return wwwpict;
                byte[] bytes = wwwpict.texture.EncodeToPNG();
                // Role pictures are named by the role name's file part plus the picture index. For
                // example, role name dir/abc with index 3 gives abc3.png.
                File.WriteAllBytes(Application.persistentDataPath + "/" + RoleFileName(lvnianJson.role[i].name) + a.ToString() + ".png", bytes);
            }
        }
        for (int i = 0; i < lvnianJson.item.Count; i++)
        {
            byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + i.ToString() + "ball.png");
            // Yielding a plain object such as this byte array only waits one frame in a Unity
            // coroutine.
            yield return bytes;
            // 200x200 is only a starting size, because LoadImage resizes the texture to the
            // image's own dimensions.
            Texture2D tex = new Texture2D(200, 200);
            tex.LoadImage(bytes);
            // The pivot is the sprite's centre, and every ball is given the same price of 100.
            Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f);
            ballsList.Add(new BallData(sp, 100));
        }
        for (int i = 0; i < lvnianJson.role.Count; i++)
        {
            List<Sprite> faces = new List<Sprite>();
            for (int a = 0; a < lvnianJson.role[i].picture.Count; a++)
            {
                byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + RoleFileName(lvnianJson.role[i].name) + a.ToString() + ".png");
                yield return bytes;
                Texture2D tex = new Texture2D(155, 155);
                tex.LoadImage(bytes);
                Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f);
                faces.Add(sp);
            }
            // Each role needs at least six pictures, because faces[0] to faces[5] fill face_01 to
            // face_06 in order. Fewer than six throws, and any extras are ignored. The price text
            // must parse as an int.
            rolesList.Add(new RoleData(lvnianJson.role[i].name, lvnianJson.role[i].lines_01, lvnianJson.role[i].lines_02, lvnianJson.role[i].lines_03, lvnianJson.role[i].lines_04, faces[0], faces[1], faces[2], faces[3], faces[4], faces[5], int.Parse(lvnianJson.role[i].price)));
        }
        for (int i = 0; i < rolesList.Count; i++)
        {
                Debug.Log(rolesList[i].name);
        }
    }

    /// <summary>
    /// 角色名对应的文件名(不含目录部分)
    /// </summary>
    private static string RoleFileName(string name)
    {
        // Strips any directory part, so dir/abc yields abc and a plain name passes through
        // unchanged.
        return Path.GetFileName(name);
    }

    #endregion

    #region 往Demo文件夹里写东西

    /// <summary>
    /// 总的父文件夹
    /// </summary>
    /// <returns></returns>
    public string GetFileUrl()
    {
        // persistentDataPath, not dataPath: a built player cannot write into its data folder.
        return Application.persistentDataPath + "/assets/";
    }

    /// <summary>
    /// 图片文件的路径
    /// </summary>
    /// <param name="typeName"></param>
    /// <returns></returns>
    public string GetImagePath(string typeName)
    {
        // For example, typeName AvatarInfo gives <root>Demo/AvatarInfo with no trailing slash, so
        // callers add the separator and the file name.
        return GetFileUrl() + "Demo/"+ typeName;
    }

    /// <summary>
    /// 文本的路径
    /// </summary>
    /// <param name="typeName"></param>
    /// <returns></returns>
    public string GetTextPath(string typeName)
    {
        // For example, typeName Version gives <root>StoreData/Version.txt, the same file that
        // CreadFile writes for that name.
        return GetFileUrl() + "StoreData/" + typeName+".txt";
    }
    /// <summary>
    /// Writes info to path + StoreData/&lt;name&gt;.txt and creates the folder first if it is
    /// missing. A new file is written straight away. An existing file is replaced only when
    /// CorrectingData reports that the server version differs from the saved one. All work happens
    /// synchronously, before the single closing yield.
    /// </summary>
    private IEnumerator CreadFile(string path, string name, string info)
    {
        string fpath = path + "StoreData/";
        DirectoryInfo mydirectoryinfo = new DirectoryInfo(fpath);
        //直接用路径名替换了，不用/   
        if (!mydirectoryinfo.Exists)
        {
            // CreateDirectory also creates any missing parent folders, such as assets itself.
            Directory.CreateDirectory(mydirectoryinfo + "");
        }
        string filePath = fpath + name + ".txt";
        FileInfo t = new FileInfo(filePath);
        //如果没找到那个文件，则直接创建，然后写入信息  
        if (!t.Exists)
        {
            Debug.Log("创建文件***" + filePath);
            StreamWriter sw = t.CreateText();
            // WriteLine appends a line break, and LoadFile joins lines without separators, so the
            // text read back loses its line breaks.
            sw.WriteLine(info);
            sw.Close();
            sw.Dispose();
        }
        else
        {
            Debug.Log("存在文件***" + filePath);
            // Parsed versions are compared, not raw text. A catalog whose items change without a
            // new version number therefore keeps its old saved copy.
            if (CorrectingData(name, info, filePath))
            {
                Debug.Log("存在文件***" + filePath + "旧版本，需要更新");
                File.Delete(filePath);
                StreamWriter sw = t.CreateText();
                sw.WriteLine(info);
                sw.Close();
                sw.Dispose();
            }
            else
            {
                Debug.Log("存在文件***" + filePath + "新版本，不需要更新");
            }
        }
        yield return null;
    }
    /// <summary>
    /// 删除文件
    /// </summary>
    public void DeleteFile(string path,string name)
    {
        // path is a folder and name is a file within it, such as a StoreData folder and
        // Version.txt.
        File.Delete(path+"/"+name);
    }
    /// <summary>  
    /// 读取文本  
    /// </summary>  
    /// <param name="file">所读的文件</param>  
    /// <returns>读到的内容</returns>  
    public string LoadFile(string path)
    {
        // Reads line by line and concatenates the lines with nothing between them. Only an
        // IOException, which includes a missing file or folder, turns into null. Other exceptions
        // reach the caller.
        try
        {
            StreamReader sr = new StreamReader(path, Encoding.Default);
            StringBuilder builder = new StringBuilder();
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                builder.Append(line);
            }
            sr.Close();
            return builder.ToString();
        }
        catch (IOException e)
        {
            return null;
        }
    }
    /// <summary>
    /// 读到本地的图片
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public Dictionary<int, Sprite> GetLocalImage(string path)
    {
        // Only the given folder is searched, not its subfolders. Every .png must be named by an
        // integer, such as 1001.png as DownLoadImage saves them, or int.Parse throws. The result
        // maps that number to its sprite.
        string[] ss = Directory.GetFiles(path, "*.png");
        Dictionary<int, Sprite> localImage = new Dictionary<int, Sprite>();
        foreach (string item in ss)
        {
            localImage.Add(int.Parse( Path.GetFileNameWithoutExtension(item)), ReadImage(item));
        }
        return localImage;
    }
    /// <summary>
    /// 读到本地的文本
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public Dictionary<string, string> GetLocalText(string path)
    {
        // Keys are file names without .txt, so StoreData/AvatarInfo.txt gives the key AvatarInfo.
        // A file that LoadFile cannot read is stored with a null value.
        string[] ss = Directory.GetFiles(path, "*.txt");
        Dictionary<string, string> localText = new Dictionary<string, string>();
        foreach (string item in ss)
        {
            localText.Add(Path.GetFileNameWithoutExtension(item), LoadFile(item));
        }
        return localText;
    }

    /// <summary>  
    /// 读取图片  
    /// </summary>  
    /// <param name="file">所读的File</param>  
    /// <returns>图片信息</returns>  
    public Sprite ReadImage(string path)
    {
        // The whole file is read into one buffer of the file's length before being decoded.
        FileStream files = new FileStream(path, FileMode.Open, FileAccess.Read);
        files.Seek(0, SeekOrigin.Begin);
        byte[] imgByte = new byte[files.Length];
        files.Read(imgByte, 0, (int)files.Length);
        files.Close();
        files.Dispose();
        files = null;
        // 800x640 is only a starting size, because LoadImage replaces it with the image's real
        // size. The sprite rect below therefore covers the whole picture.
        int width = 800;
        int height = 640;
        Texture2D texture = new Texture2D(width, height);
        texture.LoadImage(imgByte);

        // A pivot of (0, 0) puts the sprite's origin at its bottom-left corner, unlike the centred
        // pivots in WWWJson.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
    }

    /// <summary>
    /// 加载Demo文件夹里的东西
    /// </summary>
    /// <param name="imageData"></param>
    /// <returns></returns>
    private IEnumerator DownLoadImage(string folderName,string typeName,Dictionary<string, string> imageData)
    {

        // Creates <root>folderName/typeName if it is missing. It then downloads each entry's link
        // in turn and saves the result there as <key>.png, overwriting any earlier file with the
        // same key.
        DirectoryInfo mydirectoryinfo = new DirectoryInfo(GetFileUrl() + folderName + "/"+typeName);
        //直接用路径名替换了，不用/   
        if (!mydirectoryinfo.Exists)
        {
            Debug.Log("路径途径不存在,需要创建一个");
            Directory.CreateDirectory(mydirectoryinfo + "");
        }
        foreach (KeyValuePair<string, string> kv in imageData)
        {
            // The key becomes the file name, so key 1001 in Demo/AvatarInfo is saved as 1001.png
            // in that folder.
            string filePath = GetFileUrl() + "/" + folderName + "/" + typeName + "/" + kv.Key + ".png";
            //www的参数是图片的url
            WWW www = new WWW(kv.Value);
            // A failed download is skipped, so the pictures after it are still fetched.
            yield return www;
            // The request has already finished after yield return www, so this loop normally exits
            // at once and only waits frame by frame otherwise.
            while (true)
            {
                if (www.isDone)
                {
                    break;
                }
                yield return null;
            }
            if (www.error != null)
            {
                continue;
            }
            //texture的赋值准备
            Texture2D texture2D = www.texture;
            //下载png路径
            byte[] bytes = texture2D.EncodeToPNG();
            // Only the PNG bytes are needed, so the texture is destroyed right after encoding to
            // free its memory.
            Destroy(texture2D);
            File.WriteAllBytes(filePath, bytes);
        }


        yield return null;

    }
    #endregion

    #region 第一步校验数据是否需要更新
    /// <summary>
    /// Works in two passes over serviceData. First every catalog is downloaded and saved, and each
    /// is waited for in full. Then, after 0.1 s, each saved file is read back and its pictures are
    /// requested. The second pass also covers catalogs whose download failed, using whatever file
    /// was saved earlier.
    /// </summary>
    private IEnumerator Correcting()
    {
        foreach (KeyValuePair<string, string> sv in serviceData)
        {
            yield return StartCoroutine(UpdataData(sv.Key, sv.Value));
        }
        yield return new WaitForSeconds(0.1f);
        foreach (KeyValuePair<string, string> sv in serviceData)
        {
            // The path built here is the same as GetTextPath(sv.Key).
            yield return StartCoroutine(UpdateImage(sv.Key,GetFileUrl()+"StoreData/"+ sv.Key+".txt"));
        }
        yield return null;
    }
    /// <summary>
    /// 正式版中，更新的图片
    /// </summary>
    /// <param name="typeName"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    private IEnumerator UpdateImage(string typeName,string path)
    {
        // If the file is missing or does not parse, the parser returns null and reading its list
        // throws. This coroutine then stops without requesting pictures for that type.
        string text = LoadFile(path);
        Dictionary<string, string> imageData = new Dictionary<string, string>();
        switch (typeName)
        {
            case "AvatarInfo":
                AvatarInfo avatarInfo = GetAvatarData(text);
                foreach (Avatar av in avatarInfo.avatar)
                {
                    // Ids become string keys, so two items with the same id make Add throw.
                    imageData.Add("" + av.avatarId, av.picture);
                }
                break;
            case "BulletDiamondInfo":
                BulletDiamondInfo bulletDiamondInfo = GetBulletDiamondData(text);
                foreach (BulletDiamond bul in bulletDiamondInfo.bulletDiamondList)
                {
                    imageData.Add("" + bul.bulletDiamondId, bul.picture);
                }
                break;
            case "BulletGoldInfo":
                BulletGoldInfo bulletGold = GetBulletGoldData(text);
                foreach (BulletGold bul in bulletGold.bulletGoldList)
                {
                    imageData.Add("" + bul.bulletGoldId, bul.picture);
                }
                break;
            case "CannonDiamondInfo":
                CannonDiamondInfo cannonDia = GetCannonDiamondData(text);
                foreach (CannonDiamond cd in cannonDia.cannonDiamondList)
                {
                    // Cannon catalogs take their picture from cannonPicture rather than picture.
                    imageData.Add("" + cd.cannonDiamondId, cd.cannonPicture);
                }
                break;
            case "CannonGoldInfo":
                CannonGoldInfo cannonGolds = GetCannonGoldData(text);
                foreach (CannonGold cg in cannonGolds.cannonGoldList)
                {
                    imageData.Add("" + cg.cannonGoldId, cg.cannonPicture);
                }
                break;
            // Any other name, such as Version, leaves imageData empty, so DownLoadImage only
            // creates the folder.
            default:
                break;
        }
        Debug.LogError("下载图片,类型是" + typeName);
        // This coroutine is started but not waited for, so Correcting moves on while the pictures
        // download. Downloads for several types can therefore run at the same time.
        StartCoroutine(DownLoadImage("Demo",typeName, imageData));
        yield return null;
    }

    /// <summary>
    /// 如果有服务器上的数据，相对应的版本在本地没有，就要更新，比较版本号判断是否需要更新
    /// </summary>
    /// <param name="name"></param>
    /// <param name="data"></param>
    public bool CorrectingData(string name, string data,string filePath)
    {
        // Parses the server text and the saved file with the same parser, then lets IsUpdate
        // compare their version strings. For example, server 1.2 against saved 1.1 returns true,
        // and equal strings return false. An unknown name returns false, so its file is never
        // rewritten.
        bool needsUpdate = false;
        switch (name)
        {
            case "Version":
                Version v1 = GetVersion(data);
                Version v2 = GetVersion(LoadFile(filePath));
                IsUpdate<Version>(v1, v2,ref needsUpdate);
                break;
            case "AvatarInfo":
                AvatarInfo ai1 = GetAvatarData(data);
                AvatarInfo ai2 = GetAvatarData(LoadFile(filePath));
                IsUpdate<AvatarInfo>(ai1, ai2,ref needsUpdate);
                break;
            case "BulletDiamondInfo":
                BulletDiamondInfo bdi1 = GetBulletDiamondData(data);
                BulletDiamondInfo bdi2 = GetBulletDiamondData(LoadFile(filePath));
                IsUpdate<BulletDiamondInfo>(bdi1, bdi2,ref needsUpdate);
                break;
            case "BulletGoldInfo":
                BulletGoldInfo bgi1 = GetBulletGoldData(data);
                BulletGoldInfo bgi2 = GetBulletGoldData(LoadFile(filePath));
                IsUpdate<BulletGoldInfo>(bgi1, bgi2,ref needsUpdate);
                break;
            case "CannonDiamondInfo":
                CannonDiamondInfo cdi1 = GetCannonDiamondData(data);
                CannonDiamondInfo cdi2 = GetCannonDiamondData(LoadFile(filePath));
                IsUpdate<CannonDiamondInfo>(cdi1, cdi2, ref needsUpdate);
                break;
            case "CannonGoldInfo":
                CannonGoldInfo cgi1 = GetCannonGoldData(data);
                CannonGoldInfo cgi2 = GetCannonGoldData(LoadFile(filePath));
                IsUpdate<CannonGoldInfo>(cgi1, cgi2, ref needsUpdate);
                break;
            default:
                break;
        }
        return needsUpdate;
    }
    /// <summary>
    /// 判断是否需要更新
    /// </summary>
    /// <typeparam name="T">继承于版本基类</typeparam>
    /// <param name="sv">服务器上的数据</param>
    /// <param name="lo">本地上的数据</param>
    /// <param name="needsUpdate">是否需要更新</param>
    public void IsUpdate<T>(T sv, T lo,ref bool needsUpdate) where T : Version
    {
        // A local file that failed to parse (null) is rewritten; a server side that failed to
        // parse still throws here.
        if (lo != null && sv.version == lo.version)
        {
            // The strings are compared exactly, so 1.0 and 1.00 count as different. There is no
            // newer-or-older check, so a lower server version also triggers a rewrite.
            needsUpdate = false;
        }
        else
        {
            needsUpdate = true;
        }
    }
    /// <summary>
    /// 更新data文件夹数据
    /// </summary>
    /// <returns></returns>
    private IEnumerator UpdataData(string name,string url)
    {
        // If one catalog download fails, its local file stays as it is and Correcting goes on to
        // the next entry.
        WWW wwwjson = new WWW(url);
        // Yielding the WWW waits until the request finishes, so the loop below normally returns at
        // once.
        yield return wwwjson;
        while (true)
        {
            if (wwwjson.isDone)
            {
                break;
            }
            yield return null;
        }
        // On an error the coroutine ends and the saved file is left unchanged.
        if (wwwjson.error != null)
        {
            yield break;
        }
        // Waiting for CreadFile makes sure this file is saved before Correcting starts the next
        // catalog.
        yield return StartCoroutine(CreadFile(GetFileUrl(), name, wwwjson.text));
    }
    /// <summary>
    /// Downloads and saves the six catalogs in a fixed order: version, avatars, diamond bullets,
    /// gold bullets, diamond cannons, gold cannons. A failed download skips only its own save, and
    /// the response text is logged either way.
    /// </summary>
    private IEnumerator UpdataStore()
    {

        //版本号详细信息
        WWW versionWww = new WWW(versionUrl);
        // The version request is waited for by this loop alone, one frame at a time. Each later
        // request first yields on the WWW itself.
        while (true)
        {
            if (versionWww.isDone)
            {
                break;
            }
            yield return null;
        }
        if (versionWww.error == null)
        {
            yield return StartCoroutine(CreadFile(GetFileUrl(), versionFileName, versionWww.text));
        }
        Debug.Log("versionUrl***********" + versionWww.text);

        //头像信息
        WWW avatarWww = new WWW(avatarInfoUrl);
        yield return avatarWww;
        while (true)
        {
            if (avatarWww.isDone)
            {
                break;
            }
            yield return null;
        }
        if (avatarWww.error == null)
        {
            yield return StartCoroutine(CreadFile(GetFileUrl(), avatarInfoFileName, avatarWww.text));
        }
        Debug.Log("avatarInfoUrl***********" + avatarWww.text);

        //钻石子弹
        WWW bulletDiamondWww = new WWW(bulletDiamondInfoUrl);
        yield return bulletDiamondWww;
        while (true)
        {
            if (bulletDiamondWww.isDone)
            {
                break;
            }
            yield return null;
        }
        if (bulletDiamondWww.error == null)
        {
            yield return StartCoroutine(CreadFile(GetFileUrl(), bulletDiamondInfoFileName, bulletDiamondWww.text));
        }
        Debug.Log("bulletDiamondInfoUrl***********" + bulletDiamondWww.text);

        //银球子弹
        WWW bulletGoldWww = new WWW(bulletGoldInfoUrl);
        yield return bulletGoldWww;
        while (true)
        {
            if (bulletGoldWww.isDone)
            {
                break;
            }
            yield return null;
        }
        if (bulletGoldWww.error == null)
        {
            yield return StartCoroutine(CreadFile(GetFileUrl(), bulletGoldInfoFileName, bulletGoldWww.text));
        }
        Debug.Log("bulletGoldInfoUrl***********" + bulletGoldWww.text);

        //钻石炮台
        WWW cannonDiamondWww = new WWW(cannonDiamondInfoUrl);
        yield return cannonDiamondWww;
        while (true)
        {
            if (cannonDiamondWww.isDone)
            {
                break;
            }
            yield return null;
        }
        if (cannonDiamondWww.error == null)
        {
            yield return StartCoroutine(CreadFile(GetFileUrl(), cannonDiamondInfoFileName, cannonDiamondWww.text));
        }
        Debug.Log("cannonDiamondInfoUrl***********" + cannonDiamondWww.text);

        //银球炮台
        WWW cannonGoldWww = new WWW(cannonGoldInfoUrl);
        yield return cannonGoldWww;
        while (true)
        {
            if (cannonGoldWww.isDone)
            {
                break;
            }
            yield return null;
        }
        if (cannonGoldWww.error == null)
        {
            yield return StartCoroutine(CreadFile(GetFileUrl(), cannonGoldInfoFileName, cannonGoldWww.text));
        }
        Debug.Log("cannonGoldInfoUrl***********" + cannonGoldWww.text);
        yield return null;
    }
    #endregion

    #region 读取服务器上的数据

    /// <summary>
    /// 头像
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public AvatarInfo GetAvatarData(string json)
    {
        // Builds an AvatarInfo by hand from the LitJson tree. It reads a version value and an
        // avatar array whose items need avatarId, name, picture and price. A missing key or a
        // non-integer id or price throws inside the try, and the method logs it and returns null
        // rather than a partial object.
        try
        {
            AvatarInfo avinfo = new AvatarInfo();
            List<Avatar> avatarList = new List<Avatar>();
            JsonData data = JsonMapper.ToObject(json);
            // ToString keeps the version as text, and that text is what IsUpdate compares.
            avinfo.version = data["version"].ToString();
            foreach (JsonData item in data["avatar"])
            {
                Avatar avar = new Avatar();
                // Parsing the text form accepts both a JSON number and a quoted number for the id.
                avar.avatarId = int.Parse(item["avatarId"].ToString());
                avar.name = item["name"].ToString();
                avar.picture = item["picture"].ToString();
                avar.price = int.Parse(item["price"].ToString());
                avatarList.Add(avar);
            }
            avinfo.avatar = avatarList;
            return avinfo;

        }
        catch (System.Exception ex)
        {
            Debug.Log("序列化失败" + ex);
            return null;
        }
    }
    /// <summary>
    /// 子弹(校银)
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public BulletGoldInfo GetBulletGoldData(string json)
    {
        try
        {
            BulletGoldInfo info = new BulletGoldInfo();
            List<BulletGold> bulletGoldList = new List<BulletGold>();
            JsonData data = JsonMapper.ToObject(json);
            info.version = data["version"].ToString();
            // Items come from the bullet_Gold array and are copied field by field, with show kept
            // as text.
            foreach (JsonData item in data["bullet_Gold"])
            {
                BulletGold bulletGold = new BulletGold();
                bulletGold.bulletGoldId = int.Parse(item["bulletGoldId"].ToString());
                bulletGold.hp = int.Parse(item["hp"].ToString());
                bulletGold.price = int.Parse(item["price"].ToString());
                bulletGold.show = item["show"].ToString();
                bulletGold.level = int.Parse(item["level"].ToString());
                bulletGold.picture = item["picture"].ToString();
                bulletGoldList.Add(bulletGold);
            }
            info.bulletGoldList = bulletGoldList;
            return info;


        }
        catch (System.Exception ex)
        {
            Debug.Log("序列化失败" + ex);
            return null;
        }
    }
    /// <summary>
    /// 子弹(钻石)
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public BulletDiamondInfo GetBulletDiamondData(string json)
    {
        try
        {
            BulletDiamondInfo info = new BulletDiamondInfo();
            List<BulletDiamond> bulletDiamondList = new List<BulletDiamond>();
            JsonData data = JsonMapper.ToObject(json);
            info.version = data["version"].ToString();
            foreach (JsonData item in data["bullet_Diamond"])
            {
                BulletDiamond bulletDiamond = new BulletDiamond();
                // The id is read from the key bulletDiamindId, so the server JSON must use that
                // exact key. Without it the whole catalog parses as null.
                bulletDiamond.bulletDiamondId = int.Parse(item["bulletDiamindId"].ToString());
                bulletDiamond.hp = int.Parse(item["hp"].ToString());
                bulletDiamond.price = int.Parse(item["price"].ToString());
                bulletDiamond.show = item["show"].ToString();
                bulletDiamond.level = int.Parse(item["level"].ToString());
                bulletDiamond.picture = item["picture"].ToString();
                bulletDiamondList.Add(bulletDiamond);
            }
            info.bulletDiamondList = bulletDiamondList;
            return info;


        }
        catch (System.Exception ex)
        {
            Debug.Log("序列化失败" + ex);
            return null;
        }
    }
    /// <summary>
    /// 炮台(银)
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public CannonGoldInfo GetCannonGoldData(string json)
    {
        try
        {
            CannonGoldInfo info = new CannonGoldInfo();
            List<CannonGold> cannonGoldList = new List<CannonGold>();
            JsonData data = JsonMapper.ToObject(json);
            info.version = data["version"].ToString();
            // Cannon items carry bulletCount and cannonPicture instead of the bullets' hp, show
            // and picture.
            foreach (JsonData item in data["cannon_Gold"])
            {
                CannonGold cannonGold = new CannonGold();
                cannonGold.cannonGoldId = int.Parse(item["cannonGoldId"].ToString());
                cannonGold.bulletCount = int.Parse(item["bulletCount"].ToString());
                cannonGold.price = int.Parse(item["price"].ToString());
                cannonGold.level = int.Parse(item["level"].ToString());
                cannonGold.cannonPicture = item["cannonPicture"].ToString();
                cannonGoldList.Add(cannonGold);
            }
            info.cannonGoldList = cannonGoldList;
            return info;
        }
        catch (System.Exception ex)
        {
            Debug.Log("序列化失败" + ex);
            return null;
        }
    }
    /// <summary>
    /// 炮台(钻石)
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public CannonDiamondInfo GetCannonDiamondData(string json)
    {
        try
        {
            CannonDiamondInfo info = new CannonDiamondInfo();
            List<CannonDiamond> cannonDiamondList = new List<CannonDiamond>();
            JsonData data = JsonMapper.ToObject(json);
            info.version = data["version"].ToString();
            // Reads the cannon_Diamond array with the same fields as the gold cannon parser.
            foreach (JsonData item in data["cannon_Diamond"])
            {
                CannonDiamond cannonDiamond = new CannonDiamond();
                cannonDiamond.cannonDiamondId = int.Parse(item["cannonDiamondId"].ToString());
                cannonDiamond.bulletCount = int.Parse(item["bulletCount"].ToString());
                cannonDiamond.price = int.Parse(item["price"].ToString());
                cannonDiamond.level = int.Parse(item["level"].ToString());
                cannonDiamond.cannonPicture = item["cannonPicture"].ToString();
                cannonDiamondList.Add(cannonDiamond);
            }
            info.cannonDiamondList = cannonDiamondList;
            return info;
        }
        catch (System.Exception ex)
        {
            Debug.Log("序列化失败" + ex);
            return null;
        }
    }
    /// <summary>
    /// 版本号
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public Version GetVersion(string json)
    {
        try
        {
            // Only the version key is read and any other keys are ignored, so any catalog's text
            // parses here.
            Version info = new Version();
            JsonData data = JsonMapper.ToObject(json);
            info.version = data["version"].ToString();
            return info;
        }
        catch (System.Exception ex)
        {
            Debug.Log("序列化失败" + ex);
            return null;
        }
    }
    #endregion
}
/// <summary>
/// 服务器数据类
/// </summary>
public class Version
{
    /// <summary>
    /// IsUpdate compares only this text when deciding whether a saved catalog is replaced.
    /// </summary>
    public string version;
}
/// <summary>
/// Each catalog class adds its item list to the inherited version, which lets IsUpdate take any of
/// them through its Version constraint.
/// </summary>
public class AvatarInfo : Version
{
    public List<Avatar> avatar;
}
public class Avatar
{
    /// <summary>
    /// Used as the picture file name, so id 1001 is saved as 1001.png under Demo/AvatarInfo.
    /// </summary>
    public int avatarId;
    public string name;
    public int price;
    public string picture;
}
public class BulletGoldInfo : Version
{
    public List<BulletGold> bulletGoldList;
}
public class BulletGold
{
    public int bulletGoldId;
    public int hp;
    public int price;
    public string show;
    public int level;
    public string picture;
}
public class BulletDiamondInfo : Version
{
    public List<BulletDiamond> bulletDiamondList;
}
public class BulletDiamond
{
    /// <summary>
    /// Filled from the bulletDiamindId key of each JSON item.
    /// </summary>
    public int bulletDiamondId;
    public int hp;
    public int price;
    public string show;
    public int level;
    public string picture;
}
public class CannonGoldInfo : Version
{
    public List<CannonGold> cannonGoldList;
}
public class CannonGold
{
    public int cannonGoldId;
    public int bulletCount;
    public int price;
    public int level;
    public string cannonPicture;
}
public class CannonDiamondInfo :Version
{
    public List<CannonDiamond> cannonDiamondList;
}
public class CannonDiamond
{
    /// <summary>
    /// Used as the picture file name under Demo/CannonDiamondInfo.
    /// </summary>
    public int cannonDiamondId;
    public int bulletCount;
    public int price;
    public int level;
    public string cannonPicture;
}

/// <summary>
/// 测试包
/// </summary>
public class LvNianJson
{
    /// <summary>
    /// JsonMapper.ToObject in WWWJson fills these fields by matching JSON keys to their names.
    /// </summary>
    public double version;
    public List<RoleJson> role;
    /// <summary>
    /// Links to ball pictures, each saved under a name built from its index.
    /// </summary>
    public List<string> item;
}

public class RoleJson
{
    public string name;
    /// <summary>
    /// Each role needs at least six links, one for each face in RoleData.
    /// </summary>
    public List<string> picture = new List<string>();
    /// <summary>
    /// Kept as text from the JSON and parsed to int when RoleData is built.
    /// </summary>
    public string price;
    public string lines_01;
    public string lines_02;
    public string lines_03;
    public string lines_04;
}

/// <summary>
/// 角色data数据
/// </summary>
public class RoleData
{
    /// <summary>
    /// 角色名称
    /// </summary>
    public string name;
    /// <summary>
    /// 按钮一声音
    /// </summary>
    public string dialog_01;
    /// <summary>
    /// 按钮二声音
    /// </summary>
    public string dialog_02;
    /// <summary>
    /// 按钮三声音
    /// </summary>
    public string dialog_03;
    /// <summary>
    /// 按钮四声音
    /// </summary>
    public string dialog_04;
    /// <summary>
    /// 大奋斗表情
    /// </summary>
    public Sprite face_01;
    /// <summary>
    /// 大失败表情
    /// </summary>
    public Sprite face_02;
    /// <summary>
    /// 得分表情
    /// </summary>
    public Sprite face_03;
    /// <summary>
    /// 得意表情
    /// </summary>
    public Sprite face_04;
    /// <summary>
    /// 生气表情
    /// </summary>
    public Sprite face_05;
    /// <summary>
    /// 搞怪表情
    /// </summary>
    public Sprite face_06;
    /// <summary>
    /// 价钱
    /// </summary>
    public int price;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="name"></param>
    /// <param name="dialog_01"></param>
    /// <param name="dialog_02"></param>
    /// <param name="dialog_03"></param>
    /// <param name="dialog_04"></param>
    /// <param name="face_01"></param>
    /// <param name="face_02"></param>
    /// <param name="face_03"></param>
    /// <param name="face_04"></param>
    /// <param name="face_05"></param>
    /// <param name="face_06"></param>
    /// <param name="price"></param>
    public RoleData(string name, string dialog_01, string dialog_02, string dialog_03, string dialog_04, Sprite face_01, Sprite face_02, Sprite face_03, Sprite face_04, Sprite face_05, Sprite face_06,int price)
    {
        // Each argument is copied to the field of the same name exactly as given, including nulls.
        this.name = name;
        this.dialog_01 = dialog_01;
        this.dialog_02 = dialog_02;
        this.dialog_03 = dialog_03;
        this.dialog_04 = dialog_04;
        this.face_01 = face_01;
        this.face_02 = face_02;
        this.face_03 = face_03;
        this.face_04 = face_04;
        this.face_05 = face_05;
        this.face_06 = face_06;
        this.price = price;
    }
}
/// <summary>
/// 颜色data数据
/// </summary>
public class BallData
{
    /// <summary>
    /// In WWWJson this is a sprite loaded from a saved ball picture.
    /// </summary>
    public Sprite face;
    public int price;
    /// <summary>
    /// Both values are stored as given.
    /// </summary>
    public BallData(Sprite face, int price)
    {
        this.face = face;
        this.price = price;
    }
}
