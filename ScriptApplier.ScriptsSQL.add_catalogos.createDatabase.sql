IF DB_ID(N'ADD_Catalogos') IS NULL
    CREATE DATABASE [ADD_Catalogos];
