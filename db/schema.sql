-- Schema of the Academics site (MariaDB). Loaded by the setup script into the database "academics".
CREATE TABLE IF NOT EXISTS departments (
  DepartmentId INT AUTO_INCREMENT PRIMARY KEY,
  DepartmentName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS employees (
  EmployeeId INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeCode VARCHAR(20) NOT NULL UNIQUE,
  EmployeeName VARCHAR(100) NOT NULL,
  Password VARCHAR(100) NOT NULL,
  LevelId INT NOT NULL DEFAULT 2,
  DepartmentId INT NOT NULL,
  StaffType CHAR(1) NOT NULL DEFAULT 'T'
);

CREATE TABLE IF NOT EXISTS students (
  StudentId INT AUTO_INCREMENT PRIMARY KEY,
  RollNo VARCHAR(20) NOT NULL UNIQUE,
  StudentName VARCHAR(100) NOT NULL,
  Password VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS circulars (
  SerialNo INT AUTO_INCREMENT PRIMARY KEY,
  CDate DATE NOT NULL,
  Circular_Subject VARCHAR(200) NOT NULL,
  Circular_Description TEXT,
  CFrom VARCHAR(100) NOT NULL,
  FileExtension VARCHAR(10) NOT NULL DEFAULT '',
  DepartmentId INT NOT NULL DEFAULT 0,
  StaffCode VARCHAR(20) NOT NULL DEFAULT ''
);
