// Stand-in for Google Mobile Ads' AdRequest and its Builder: holds the keywords of a request.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest(Builder _builder)
        {
            Keywords = new HashSet<string>(_builder.keywords);
        }

        public HashSet<string> Keywords { get; private set; }

        public class Builder
        {
            internal readonly HashSet<string> keywords = new HashSet<string>();

            public Builder AddKeyword(string _keyword)
            {
                keywords.Add(_keyword);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }
}
