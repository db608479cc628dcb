/*
 * Tracks one achievement's progress and converts it to and from XML by hand. WriteXml writes five
 * scalar elements in a fixed order, then an optional IdList block holding a count followed by one
 * element per id. ReadXml reads that same sequence by position and checks no element name except
 * IdList, so the two methods must change together. AddAchievement credits progress when a painted
 * area id, and a color where one is required, matches. DrawingsDicSerializable stores one
 * dictionary entry, a key and its list, as a plain object.
 */
using System.Xml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;


[Serializable]
public class Achievement : IXmlSerializable  {
	
	public Achievement() {
		
	}
	
	public string AchievementName { get; set; }
	public string DrawingName { get; set; }
	public int Percent { get; set; }
	public IList<string> IdList { get; set; }
	public string ColorValue { get; set; }
	public bool IsSecret { get; set; }
	
	public XmlSchema GetSchema() {
		return(null);
	}
	
	public void WriteXml(XmlWriter writer) {
		writer.WriteElementString("AchievementName",AchievementName);
		writer.WriteElementString("DrawingName",DrawingName);
		writer.WriteElementString("Percent",Percent.ToString());
		writer.WriteElementString("ColorValue",ColorValue);
		writer.WriteElementString("IsSecret",IsSecret.ToString());
		
		// An empty or null IdList writes nothing here, so reading it back leaves IdList null,
		// because the constructor never creates one.
		if(IdList != null && IdList.Count > 0) {
			writer.WriteStartElement("IdList");
			writer.WriteElementString("IdsCount",IdList.Count.ToString());
		    for(int i = 0; i < IdList.Count; i++) {
		        writer.WriteElementString("IdList",IdList[i]);
		    }
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Each Read followed by ReadString consumes one element, in the order WriteXml wrote them.
	/// int.Parse and bool.Parse throw on malformed text; bool.ToString writes "True" or "False",
	/// and bool.Parse accepts both.
	/// </summary>
	public void ReadXml(XmlReader reader) {
		reader.Read();
		AchievementName = reader.ReadString();
		
		reader.Read();
		DrawingName = reader.ReadString();
		
		reader.Read();
		Percent = int.Parse(reader.ReadString());
		
		reader.Read();
		ColorValue = reader.ReadString();
		
		reader.Read();
		IsSecret = bool.Parse(reader.ReadString());
		
		reader.Read();
		// The optional IdList block is detected by name, because it is the only element that may
		// be missing.
		if(reader.IsStartElement() && reader.Name.Equals("IdList")) {
			reader.Read();
			// The stored count sets how many id elements the loop reads, so it must equal the
			// number of ids that were written.
			int idListCount = int.Parse(reader.ReadString());
			
			reader.Read();
			IdList = new List<string>();
			for(; idListCount > 0; idListCount--) {
				IdList.Add(reader.ReadString());
				reader.Read();
			}
			
			reader.ReadEndElement();
		}
		
		reader.ReadEndElement();
		
	}
	
	/// <summary>
	/// Returns true only when this call credited progress. Once Percent reaches 100 it refuses
	/// immediately. An increment can push Percent above 100; HasAchievement still counts that as
	/// done.
	/// </summary>
	public bool AddAchievement(string drawingName, string area, string colorValue = null, int incrementValue = 100) {
		if(Percent >= 100) {
			return false;
		}
		
		// An achievement under "general" matches any drawing; the others need the same drawing
		// name. In both cases the area id must be in IdList.
		bool add = (DrawingName.Equals("general") || DrawingName.Equals(drawingName)) && IdList.Contains(area);
		if(add) {
			// When ColorValue is set, the caller's color string must match it exactly as text. For
			// example, ColorValue "RGBA(1.000, 1.000, 0.000, 1.000)" and the same string passed in
			// take Percent from 0 to 100 with the default increment. A null color, or the same
			// color with other formatting, returns false.
			if(!string.IsNullOrEmpty(ColorValue)) {
				if(colorValue != null && ColorValue.Equals(colorValue)) {
					Utils.LogEvent("NewAchievement", "Achievement", AchievementName);
					Percent += incrementValue;
				}
				else {
					add = false;
				}
			}
			else {
				Utils.LogEvent("NewAchievement", "Achievement", AchievementName);
				Percent += incrementValue;
			}
		}
		
		return add;
	}
	
	public bool HasAchievement() {
		return Percent >= 100;
	}
}

[System.Serializable]
public class DrawingsDicSerializable {
	public string key;
	public List<string> list;
	
	public DrawingsDicSerializable() {}
	
	public DrawingsDicSerializable(string key, List<string> list) {
		this.key = key;
		this.list = list;
	}
}
