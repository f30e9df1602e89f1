/*
 * Copies the bundled database files from StreamingAssets/db to persistentDataPath/db, then points
 * STCommon at that folder. On Android streaming assets sit inside the package and cannot be read
 * as plain files, so the named files are read through WWW and rewritten on every run. On other
 * platforms the whole folder is copied, leaving out .meta files, and only when the target folder
 * does not yet exist. init runs the copy first and then publishes the path.
 */
using UnityEngine;

using System;
using System.IO;

using Boo.Lang;

[Serializable]
public class DBScript
{
	public String connectionString;

	public static void InitialCopy()
	{
		String destFile = string.Empty;
		
		destFile = Path.Combine (Application.streamingAssetsPath, "db");
		string[] file;
		if (Application.platform == RuntimePlatform.Android) 
		{
			 file = new String[]{"config.db", "en.db", "es.db", "fr.db", "players.db", "mensTour.json", "womensTour.json" };
			for(int i=0;i<file.Length;i++)
			{
				var sourceFile = Path.Combine (destFile, file[i]);
				var destFile1 = Path.Combine (Application.persistentDataPath, "db");
				if(!Directory.Exists(destFile1))
				{
					Directory.CreateDirectory(destFile1);
				}
				destFile1 = Path.Combine(destFile1,file[i]);
				CopyFile(sourceFile,destFile1);
			}
		}else {
			// The copy runs only when the folder is missing, so a file added to the build later is
			// not copied over an existing folder.
			if (!Directory.Exists (Application.persistentDataPath + "/db/")) {
				Directory.CreateDirectory (Application.persistentDataPath + "/db/");
				
				DirectoryInfo sourceDir = new DirectoryInfo(destFile + "/db/");
				for(int i = 0; i < sourceDir.GetFiles().Length; i++)
				{	
				if (!sourceDir.GetFiles()[i].Name.Contains(".meta"))
				{
					sourceDir.GetFiles()[i].CopyTo (Application.persistentDataPath + "/db/" + sourceDir.GetFiles()[i].Name);
				}
				}
				
			}
		}
	}
	
	public static void CopyFile(object source, object destination){
		
		WWW www = new WWW((String)source);
		while(!www.isDone){}
		
		File.WriteAllBytes((String)destination, www.bytes);
	}
	
	public static void DBCopy(object dbFileName){
		
        String destFile = string.Empty;
		// destFile is empty at this point, so the result is just streamingAssetsPath + "/db/".
		destFile += destFile + Application.streamingAssetsPath + "/db/";
		
		if(!Directory.Exists(Application.persistentDataPath+"/db/"))
		{
			Directory.CreateDirectory(Application.persistentDataPath+"/db/");
		}
		
		// File.Copy throws if the destination file already exists.
		File.Copy(destFile+"/db/"+dbFileName,Application.persistentDataPath+"/db/"+dbFileName);
	}
		
	public virtual void init()
	{
		InitialCopy();
		connectionString = Application.persistentDataPath + "/db/";

		STCommon.connectionString = connectionString;
	}
}
