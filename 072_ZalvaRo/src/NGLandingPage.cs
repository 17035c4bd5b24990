/*
 * Pairs a URL with an object UID and raises PropertyChanged when either one changes. The pair also
 * moves as a single "url=uid" string: the string constructor splits it and ToString joins it.
 */
using System.ComponentModel;

namespace ZalvaRo
{
    public class NGLandingPage : INotifyPropertyChanged
    {
        string objectUID;
        string url;

        public string ObjectUID
        {
            get { return objectUID; }
            set
            {
                if (objectUID != value)
                {
                    objectUID = value;
                    OnPropertyChanged("ObjectUID");
                }
            }
        }

        public string Url
        {
            get { return url; }
            set
            {
                if (url != value)
                {
                    url = value;
                    OnPropertyChanged("Url");
                }
            }
        }

        public NGLandingPage()
        {
            url = "";
            objectUID = "";
        }

        public NGLandingPage(string data) :
            this()
        {
            // Splits at the first '=', so "a/b=x=y" gives Url "a/b" and ObjectUID "x=y". Text
            // without any '=' leaves both values empty. ToString output reads back unchanged only
            // when Url contains no '='.
            int pos = data.IndexOf('=');
            if (pos != -1)
            {
                url = data.Substring(0, pos);
                objectUID = data.Substring(pos + 1);
            }

        }

        public override string ToString()
        {
            return url + "=" + objectUID;
        }

		// PropertyChanged
		public void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		public event PropertyChangedEventHandler PropertyChanged;

	}
}
