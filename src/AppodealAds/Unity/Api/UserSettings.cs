/*
 * Builds per-user ad targeting by forwarding age and gender to the shared ads client, returning
 * itself so the setters can be chained.
 */
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public class UserSettings
    {
        /// <summary>
        /// The client is created on first use by getInstance and then shared by every UserSettings
        /// instance.
        /// </summary>
        private static IAppodealAdsClient client;

        public UserSettings()
        {
            getInstance().getUserSettings();
        }

        private static IAppodealAdsClient getInstance()
        {
            if (client == null)
            {
                client = AppodealAdsClientFactory.GetAppodealAdsClient();
            }

            return client;
        }

        public UserSettings setAge(int age)
        {
            getInstance().setAge(age);
            return this;
        }

        public enum Gender
        {
            OTHER,
            MALE,
            FEMALE
        }

        /// <summary>
        /// OTHER, MALE and FEMALE are sent as 1, 2 and 3. Any value outside these three members
        /// reaches the final return and yields null, which ends a call chain.
        /// </summary>
        public UserSettings setGender(Gender gender)
        {
            switch (gender)
            {
                case Gender.OTHER:
                    getInstance().setGender(1);
                    return this;
                case Gender.MALE:
                    getInstance().setGender(2);
                    return this;
                case Gender.FEMALE:
                    getInstance().setGender(3);
                    return this;
            }

            return null;
        }
    }
}
