/*
 * User profile and connection enums whose members have no explicit values, so each takes its
 * zero-based declaration position as its value.
 */
using UnityEngine;
using FyberLitJson;

namespace FyberPlugin
{
    public enum UserGender
    {
        male,
        female,
        other
    }

    public enum UserMaritalStatus
    {
        single,
        relationship,
        married,
        divorced,
        engaged
    }

    public enum UserEducation
    {
        /// <summary>
        /// Here other is 0, but in UserEthnicity other is the last member, 8, so the same name
        /// stands for different numbers.
        /// </summary>
        other,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate
    }

    public enum UserEthnicity
    {
        asian,
        black,
        hispanic,
        indian,
        middle_eastern,
        native_american,
        pacific_islander,
        white,
        other
    }

    public enum UserSexualOrientation
    {
        straight,
        bisexual,
        gay,
        unknown
    }

    public enum UserConnection
    {
        wifi,
        three_g
    }
}
