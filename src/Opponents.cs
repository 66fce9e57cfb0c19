using SQLite4Unity3d;
using Jalbelio.Base;

public class Opponents : MHModel
{

    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
	private string name;
	public string Name
	{

        get
		{
			return name;
		}

        set
        {
            name = System.Text.RegularExpressions.Regex.Unescape(value);
        }
	}
	public string FacebookId { get; set; }
	public int Country { get; set; }
	public int HasAvatar { get; set; }
	public int UseCount { get; set; }
	public int Bundle { get; set; }
	public int Gender { get; set; }

	public override string ToString ()
	{
		return string.Format ("[Opponents: Id={0}, Name={1}, FacebookId={2}, Country={3}, HasAvatar={4}, UseCount={5}, Bundle={6}, Gender={7}]", Id, Name, FacebookId, Country, HasAvatar, UseCount, Bundle,Gender);
	}

}
