/*
 * Puts named parameters into SQL text as literals. Build records where each key of parameters
 * first occurs in text. It then copies text one character at a time and writes the value in place
 * of the key at each recorded position.
 */
using System;
using System.Collections;
using System.Text;

using Boo.Lang;

/* Class wrapper for sql query and can add properties to query */
/* example = "select test from table where id = :id" , 
	
*/
[Serializable]
public class STParamsString
{
	public Hashtable parameters;
	public String text;
	public Hashtable parametersStart;
		
	public STParamsString()
	{
		this.parameters = new Hashtable();
	}
	
	public virtual void clearParameters(){
		
		this.parameters.Clear();
	}

	
	public virtual String Build()
	{
		StringBuilder builder = new StringBuilder( text.Length );
		
		int start;
				
		this.parametersStart = new Hash();
		
		foreach (String param in this.parameters.Keys) {
			// A key missing from text gets index -1, which the loop never reaches, so it is
			// ignored; only the first occurrence of a key is replaced.
			start = text.IndexOf(param);
			
			this.parametersStart[start] = param;
		}
		
		for(int i = 0; i < text.Length; i++)
		{
			if (!this.parametersStart.ContainsKey(i))
			{
				builder.Append(text[i]);
			}
			else
			{
				var param = "";
				var val2 = this.parametersStart[i] as String;

				param = val2;
				
				if ( this.parameters[param] != null)
				{
					// Strings are quoted with inner quotes doubled, so it's becomes 'it''s'; true
					// becomes 1, false 0, other values use invariant formatting (1.5 stays 1.5),
					// and null becomes null.
					if (this.parameters[param].GetType() == typeof(String)){
						builder.Append("'").Append(this.parameters[param].ToString().Replace("'", "''")).Append("'");
					}
					else if(this.parameters[param].GetType() == typeof(Boolean)){
						builder.Append( (!(Boolean)this.parameters[param])? "0":"1");
					}else{
						builder.Append(Convert.ToString(this.parameters[param], System.Globalization.CultureInfo.InvariantCulture));
					}
				}else{
					builder.Append("null");
				}
				// Skips the rest of the key: for ":id" at 30, i becomes 32 and the loop's i++
				// moves on to 33, just past it.
				i += param.Length - 1;
			}
		}
		
		this.parametersStart.Clear();
		this.parametersStart = null;
		
		return builder.ToString();
	}
}
