/*
 * Serializable records mirror the server's JSON replies. A container's data object carries user,
 * login and product fields, and errors have a separate shape. The snake_case field names must
 * match the JSON keys for field-based serializers to fill them.
 */
using System.Collections.Generic;

namespace RentaBex.Common.Plugin.Domain
{
    [System.Serializable]
    public class ApiResponseContainer
    {
        public ApiResponse data;
    }

    [System.Serializable]
    public class ApiResponse
    {
        public ApiResponseUser[] users;
        public int user_id;
        public string login_name;
        
        public List<RentaBex.CrossPromo.Plugin.Domain.Product> products;
        public RentaBex.CrossPromo.Plugin.Domain.Product product;
    }

    [System.Serializable]
    public class ApiResponseUser
    {
        public string login_name;
        public int user_id;

        public ApiResponseUser()
        {}

        public ApiResponseUser(int user_id, string login_name)
        {
            this.user_id = user_id;
            this.login_name = login_name;
        }
    }

    [System.Serializable]
    public class ApiResponseError
    {
        public string error_description;
        public string error;
        public string error_code;
        public int status;
    }
}
